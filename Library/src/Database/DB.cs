using System.Collections.Generic;
using System.Data;
using System.Linq;
using Model;
using Npgsql;

namespace Database
{
    /// <summary>
    /// The program's data layer. The result of the last query stands in dsdaten.Tables[0]; values
    /// go in as parameters. PostgreSQL (through Npgsql) holds the database, with the schema of
    /// db/schema.sql.
    /// </summary>
    public class DB
    {
        private readonly string connectionstring;
        private readonly List<NpgsqlParameter> parameters = new List<NpgsqlParameter>();

        public DataSet dsdaten = new DataSet();

        public DB(string connectionstring)
        {
            this.connectionstring = connectionstring;
        }

        public void clear_parameter()
        {
            parameters.Clear();
        }

        /// <summary>Adds a parameter; its name may start with "@" or not.</summary>
        public void add_parameter(string name, string value)
        {
            parameters.Add(new NpgsqlParameter(name.TrimStart('@'), value));
        }

        /// <summary>
        /// Runs a query, or with storedProcedure the procedure of that name with the added
        /// parameters by name (one left out takes the procedure's default). Plain SQL takes the
        /// added parameters with addParameters. The result is dsdaten.Tables[0], named tableName.
        /// </summary>
        public DataSet Get_Tabledata(string sql, bool storedProcedure = false, bool addParameters = false, string tableName = null)
        {
            using (var connection = new NpgsqlConnection(connectionstring))
            using (var command = new NpgsqlCommand(sql, connection))
            {
                if (storedProcedure)
                {
                    command.CommandText = "select * from " + sql + "(" + string.Join(", ", parameters.Select(p => p.ParameterName + " => @" + p.ParameterName)) + ")";
                }
                if (storedProcedure || addParameters)
                {
                    foreach (NpgsqlParameter parameter in parameters)
                    {
                        command.Parameters.Add(parameter.Clone());
                    }
                }
                dsdaten = new DataSet();
                new NpgsqlDataAdapter(command).Fill(dsdaten, tableName ?? "Table");
            }
            return dsdaten;
        }

        /// <summary>Runs plain SQL with the added parameters.</summary>
        public DataSet Get_Tabledata_Addvar(string sql)
        {
            return Get_Tabledata(sql, false, true);
        }

        /// <summary>The stored document as Base64, with its extension and name.</summary>
        public clsdok GetDocumentAsBase64(string dokumentid)
        {
            return ReadDocument(dokumentid, "dokument");
        }

        internal clsdok ReadDocument(string dokumentid, string column)
        {
            clear_parameter();
            add_parameter("dokumentid", dokumentid);
            Get_Tabledata_Addvar("select " + column + " as inhalt, extension, dokumentname from dbo.dokument where dokumentid = @dokumentid");
            DataRow row = dsdaten.Tables[0].Rows[0];
            return new clsdok(System.Convert.ToBase64String((byte[])row["inhalt"]), "", row["extension"].ToString(), row["dokumentname"].ToString());
        }
    }
}
