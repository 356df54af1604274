// Stand-in for the commercial ADO.NET provider's UniTransaction, handing on to Npgsql.
using System;
using Npgsql;

namespace Devart.Data.Universal
{
    public class UniTransaction : IDisposable
    {
        internal NpgsqlTransaction Transaction { get; }

        internal UniTransaction(NpgsqlTransaction transaction) => Transaction = transaction;

        public void Commit() => Transaction.Commit();

        public void Rollback() => Transaction.Rollback();

        public void Dispose() => Transaction.Dispose();
    }
}
