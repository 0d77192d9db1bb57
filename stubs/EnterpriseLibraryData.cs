// Stand-in for Enterprise Library's Data Access Block (Microsoft.Practices.EnterpriseLibrary.Data), which no
// registry here serves: only the members the page calls, handing on to MySqlConnector for MariaDB.
using System.Data;
using MySqlConnector;

namespace Microsoft.Practices.EnterpriseLibrary.Data
{
    public static class DatabaseFactory
    {
        public static Database CreateDatabase(string connectionString, bool isConnectionString)
        {
            return new Database(connectionString);
        }
    }

    public class Database
    {
        private readonly string connectionString;

        internal Database(string connectionString)
        {
            this.connectionString = connectionString;
        }

        public DataSet ExecuteDataSet(string storedProcedureName, params object[] parameterValues)
        {
            using (MySqlConnection connection = new MySqlConnection(connectionString))
            using (MySqlCommand command = new MySqlCommand(storedProcedureName, connection))
            {
                command.CommandType = CommandType.StoredProcedure;
                connection.Open();
                MySqlCommandBuilder.DeriveParameters(command);
                // Values go to derived parameters by position with no count check, unlike
                // Enterprise Library, which throws when counts differ.
                for (int i = 0; i < parameterValues.Length; i++)
                {
                    command.Parameters[i].Value = parameterValues[i];
                }
                DataSet dataSet = new DataSet();
                new MySqlDataAdapter(command).Fill(dataSet);
                return dataSet;
            }
        }
    }
}
