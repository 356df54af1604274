/*
 * Checks that DBHelper.CommandToString writes a UniCommand as SQL text, each '?' replaced in turn
 * by its parameter as a literal.
 */
using System;
using Devart.Data.Universal;
using QuareTix.GeODin;
using Xunit;

namespace QuareTix.Tests
{
    public class DBHelperTests
    {
        [Fact]
        public void CommandToString_FillsEachQuestionMarkInTurn()
        {
            var command = new UniCommand("UPDATE LOCPRMGR SET PRJ_NAME = ?, PRJ_X = ?, PRJ_Y = ?, PRJ_NOTE = ? WHERE PRJ_ID = ?", null);
            command.Parameters.Add("PRJ_NAME", "Talaue");
            command.Parameters.Add("PRJ_X", 1.5);
            command.Parameters.Add("PRJ_Y", DBNull.Value);
            command.Parameters.Add("PRJ_NOTE", "");
            command.Parameters.Add(new UniParameter("PRJ_ID", 7));
            // This parameter has no '?' left to fill, so it must not appear.
            command.Parameters.Add("SKIPPED", 8);

            // Strings come quoted, the double bare, DBNull as null and an empty string as ''.
            Assert.Equal("UPDATE LOCPRMGR SET PRJ_NAME = 'Talaue', PRJ_X = 1.5, PRJ_Y = null, PRJ_NOTE = '' WHERE PRJ_ID = 7", DBHelper.CommandToString(command));
        }
    }
}
