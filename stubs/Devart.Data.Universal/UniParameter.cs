// Stand-in for the commercial ADO.NET provider's UniParameter and UniParameterCollection, handing on to Npgsql.
// Parameters are positional: the n-th parameter added fills the n-th '?' of the command text, so the
// name is not used for binding.
using System.Collections;
using System.Collections.Generic;

namespace Devart.Data.Universal
{
    public class UniParameter
    {
        public UniParameter(string parameterName, object value) => Value = value;

        public object Value { get; set; }
    }

    public class UniParameterCollection : IEnumerable<UniParameter>
    {
        readonly List<UniParameter> parameters = new List<UniParameter>();

        public UniParameter Add(UniParameter parameter)
        {
            parameters.Add(parameter);
            return parameter;
        }

        public UniParameter Add(string parameterName, object value) => Add(new UniParameter(parameterName, value));

        public void Clear() => parameters.Clear();

        public IEnumerator<UniParameter> GetEnumerator() => parameters.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
