/*
 * Reads device, scale, barcode and product settings from a SQL Server database through stored
 * procedures, and writes scale invoices and caller-ID call records back to it. Each public method
 * opens its own connection with ConnectToDb, runs a procedure or batch, maps the rows to setting
 * or product objects, then closes that connection. ExcecuteDbProcedure is the common path for
 * reads: it turns a procedure name plus a parameter dictionary into an exec statement. Invoice
 * saves are serialized across all instances by one static lock and retried on deadlock. Two
 * assistants compare equal when their databases report the same unique ID.
 */
using Calbevan.Common.Exceptions;
using Calbevan.Communication.Defines;
using Calbevan.Communication.IPC;
using Calbevan.Feature.Base;
using Calbevan.Loger;
using Calbevan.Tray.Exceptions;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;


namespace Calbevan.Tray.Common
{
    /// <summary>
    /// Database gateway for the tray; connectionString must be set, by constructor or property,
    /// before any method that connects is called.
    /// </summary>
    public class CalbevanDbAssistant : IEquatable<CalbevanDbAssistant>
    {
        /// <summary>
        /// Static, so it serializes SaveFactor and SaveFactorold across every instance in the
        /// process, not just calls on one object.
        /// </summary>
        private static object LockPad = new object();

        public OnFactor onFactor;

        #region Properties

        /// <summary>
        /// Left null by the parameterless constructor; every connecting method then fails when it
        /// opens the connection.
        /// </summary>
        public string connectionString { get; set; }
        private readonly string section = "ClientCalbevan";

        /// <summary>
        /// DbUniqueID
        /// </summary>
        [LiteDB.BsonId]
        public string DbUniqueID
        {
            // Lazily loaded: the first read runs the GetDbUniqueID procedure, and later reads
            // reuse the cached value.
            get
            {
                // A null or empty result is not cached, so each later read queries the database
                // again until a non-empty ID comes back.
                if (string.IsNullOrEmpty(_DbUniqueID))
                {
                    _DbUniqueID = GetDbUniqueID();
                }

                return this._DbUniqueID;
            }
        }
        private string _DbUniqueID = "";

        #endregion Properties

        public CalbevanDbAssistant(string connectionString)
        {
            this.connectionString = connectionString;
        }

        public CalbevanDbAssistant()
        {
        }

        /// <summary>
        /// connecting database
        /// </summary>
        /// <returns>
        /// </returns>
        internal SqlConnection ConnectToDb()
        {
            // Returns an already opened connection that the caller owns and must close; open
            // failures propagate to the caller.
            SqlConnection connection = new SqlConnection(connectionString);

            connection.Open();
            return connection;
        }

        /// <summary>
        /// Gets all ScaleSettings from Bilscales and Weightscale tables
        /// </summary>
        /// <exception cref="Exception"></exception>
        /// <returns></returns>
        public IEnumerable<ScaleSettings> GetScales()
        {
            // Bill scales come first in the result, followed by weight scales, and each group is
            // read over its own connection.
            Log.Instance.WriteNew(LogMesssageType.DeepInfo, "GetScales", "Sql Connection Opening");

            List<ScaleSettings> Scales = new List<ScaleSettings>();

            Scales.AddRange(GetBillScales());
            Scales.AddRange(GetWeightScales());

            return Scales;
        }

        /// <summary>
        /// gets weighscales
        /// </summary>
        /// <exception cref="CanNotParseObjectFromSqlException">
        /// if Sql reader cann't read Sql data and convert them to DeviceSetting object,this Function Throw
        /// CanNotParseObjectFromSqlException Excepution</exception>
        /// <exception cref="Exception">Unexptected Exception</exception>
        /// <returns>weightscalesetting objects</returns>
        public IEnumerable<ScaleSettings> GetWeightScales()
        {
            // Lazy iterator: the database is queried only when enumeration starts, and each
            // DeviceSettings is converted as it is yielded.
            foreach (var item in GetFeatureDevices(EnDeviceType.ScaleWeight))
            {
                yield return item.ConvertTo<ScaleSettings>();
            }
        }

        /// <summary>
        /// gets billscales
        /// </summary>
        /// <exception cref="CanNotParseObjectFromSqlException">
        /// if Sql reader cann't read Sql data and convert them to DeviceSetting object,this Function Throw
        /// CanNotParseObjectFromSqlException Excepution</exception>
        /// <exception cref="Exception">Unexptected Exception</exception>
        /// <returns>billscalesetting objects</returns>
        public IEnumerable<ScaleSettings> GetBillScales()
        {
            foreach (var item in GetFeatureDevices(EnDeviceType.ScaleBill))
            {
                yield return item.ConvertTo<ScaleSettings>();
            }
        }

        /// <summary>
        /// gets All communication Devices
        /// </summary>
        /// <exception cref="CanNotParseObjectFromSqlException">
        /// if Sql reader cann't read Sql data and convert them to DeviceSetting object,this Function Throw
        /// CanNotParseObjectFromSqlException Excepution</exception>
        /// <exception cref="Exception">Unexptected Exception</exception>
        /// <returns>Communication object</returns>
        public IEnumerable<CommunicationSettings> GetCommunications()
        {
            foreach (var item in GetFeatureDevices(EnDeviceType.Communication))
            {
                yield return item.ConvertTo<CommunicationSettings>();
            }
        }

        public IEnumerable<CallerIDSettings> GetCallerIDs()
        {
            foreach (var item in GetFeatureDevices(EnDeviceType.CallerID))
            {
                yield return item.ConvertTo<CallerIDSettings>();
            }
        }

        /// <summary>
        /// convert device table data to device object
        /// </summary>
        /// <param name="deviceType">filter by device type</param>
        /// <returns>DeviceSetting </returns>
        public IEnumerable<DeviceSettings> GetFeatureDevices(EnDeviceType deviceType)
        {
            // Falls back to an empty list so callers can always enumerate the result without a
            // null check.
            return GetSettingsFromSqlByParams(deviceType) ?? new List<DeviceSettings>();
        }

        /// <summary>
        /// Looks up one barcode with getScaleBarcodeFormul and builds a Barcode from the first row
        /// only; returns null when there is no row or a required column reads as null. Connection
        /// failures are rethrown, while later failures are logged and end in null.
        /// </summary>
        public Barcode GetBarcodeFromDb(string barcode)
        {

            #region ExecSqlCommand

            SqlConnection connection;
            try
            {
                connection = ConnectToDb();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            #endregion
            try
            {
                SqlDataReader sqlReader = null;
                try
                {
                    sqlReader = ExcecuteDbProcedure(connection, "getScaleBarcodeFormul", new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase)
                    { { "@barcode", barcode } });
                }
                catch (Exception ex)
                {
                    Log.Instance.WriteNew(ex);
                    throw ex;
                }
                // Only the first row is read; any further rows returned by the procedure are
                // ignored.
                if (sqlReader != null && sqlReader.Read())
                {

                    // FactorDate is expected as a compact string of at least six characters, for
                    // example "991231", which becomes "99/12/31".
                    string factdate = (string)sqlReader["FactorDate"];
                    try
                    {
                        var year = factdate.Substring(0, 2);
                        var month = factdate.Substring(2, 2);
                        var day = factdate.Substring(4, 2);
                        factdate = $"{year}/{month}/{day}";
                    }
                    catch { }
                    if (sqlReader["ScaleIpRange"] == null || sqlReader["MemoryFactNumber"] == null)
                        return null;
                    var model = new Barcode()
                    {
                        MemoryFactNumber = Convert.ToInt32(String.IsNullOrEmpty(sqlReader["MemoryFactNumber"].ToString()) ? sqlReader["FactorNumber"] : sqlReader["MemoryFactNumber"]),
                        DeviceID = (string)sqlReader["DeviceID"],
                        Date = factdate,
                    };
                    Log.Instance.WriteNew(LogMesssageType.DeepInfo, "GetBarcodeFromDb", "Barcode" + model.ToString());

                    Log.Instance.WriteNew(LogMesssageType.DeepInfo, "GetBarcodeFromDb", "Done");
                    return model;
                }
            }
            catch (System.Exception ex)
            {
                Log.Instance.WriteNew(ex);
            }
            finally
            {
                if (connection.State != ConnectionState.Closed)
                {
                    connection.Close();
                }
            }

            return null;
        }

        /// <summary>
        /// Backs the DbUniqueID property: returns the ID column of the first row from
        /// GetDbUniqueID, or null when no row comes back or the read fails after connecting.
        /// </summary>
        private string GetDbUniqueID()
        {

            #region ExecSqlCommand

            SqlConnection connection;
            try
            {
                connection = ConnectToDb();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            #endregion
            try
            {
                SqlDataReader sqlReader = null;
                try
                {
                    // With an empty dictionary the command text is just "exec GetDbUniqueID " with
                    // no arguments.
                    sqlReader = ExcecuteDbProcedure(connection, "GetDbUniqueID", new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase)
                    {});
                }
                catch (Exception ex)
                {
                    Log.Instance.WriteNew(ex);
                    throw ex;
                }
                if (sqlReader != null && sqlReader.Read())
                {
                    return sqlReader["ID"].ToString();
                }
            }
            catch (System.Exception ex)
            {
                Log.Instance.WriteNew(ex);
            }
            finally
            {
                if (connection.State != ConnectionState.Closed)
                {
                    connection.Close();
                }
            }

            return null;
        }

        /// <summary>
        /// gets DeviceSetting object from SQL for Specific devicetype
        /// </summary>
        /// <exception cref="CanNotParseObjectFromSqlException">if Sql reader cann't read Sql data and convert them to DeviceSetting object,this Function Throw CanNotParseObjectFromSqlException Excepution</exception>
        /// <exception cref="Exception">Unexptected Exception</exception>">
        /// <returns>DevicSetting Objects</returns>
        public IEnumerable<DeviceSettings> GetSettingsFromSqlByParams(EnDeviceType param)
        {
            #region ExecSqlCommand
            List<DeviceSettings> result = new List<DeviceSettings>();
            SqlConnection connection;
            try
            {
                connection = ConnectToDb();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            #endregion
            try
            {
                SqlDataReader sqlReader = null;
                try
                {
                    sqlReader = ExcecuteDbProcedure(connection, "GetDeviceSettings", new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase)
                    { { "@Params", param } });
                }
                catch (Exception ex)
                {
                    Log.Instance.WriteNew(ex);
                    throw ex;
                }

                // Closing the connection in the finally block also ends this reader, so the list
                // is filled completely before returning.
                while (sqlReader.Read())
                {
                    try
                    {
                        result.Add(DeviceSettingAdapter.GetDeviceSettingsFromSqlData(sqlReader));
                    }
                    catch (Exception ex)
                    {
                        CanNotParseObjectFromSqlException exception;

                        // The message names the device type when the reader has no data, otherwise
                        // it includes the first column of the failing row to help identify it.
                        if (!sqlReader.HasRows || sqlReader.FieldCount == 0)
                        {
                            exception = new CanNotParseObjectFromSqlException($"Can not resive data from sql ,For parssing DeviceSetting object!,Devicetype = {param}.", ex);
                        }
                        else
                        {
                            exception = new CanNotParseObjectFromSqlException($"Parsing devicesetting from sql data =\"{sqlReader[0]}\"", ex);
                        }

                        Log.Instance.WriteNew(exception);
                    }
                }

                return result;
            }
            finally
            {
                if (connection.State != ConnectionState.Closed)
                {
                    connection.Close();
                }
                // Logged whether the read succeeded or threw, because it sits in the finally
                // block.
                Log.Instance.WriteNew(LogMesssageType.DeepInfo, "GetFeatureDevices", "Done");
            }
        }

        /// <summary>
        /// Returns the scales of one group by running GetScaleByGroup and keeping those loaded
        /// scales whose DeviceID and ServiceLocation both match a row, ignoring case under the
        /// current culture.
        /// </summary>
        public List<ScaleSettings> GetScaleByGroup(int group)
        {
            Log.Instance.WriteNew(LogMesssageType.DeepInfo, "GetScales", "Sql Connection Opening");

            SqlDataReader sqlReader;
            SqlConnection connection;

            List<ScaleSettings> scales = new List<ScaleSettings>();
            //------------Open DB
            try
            {
                connection = ConnectToDb();
            }
            catch (Exception ex)
            {
                throw ex;
            }

            //----------Excute
            try
            {
                // GetScales is materialized into a list here, and it opens its own connections
                // while this method's connection stays open, so several connections are in use at
                // once.
                var allscales = GetScales();
                try
                {
                    sqlReader = ExcecuteDbProcedure(connection, "GetScaleByGroup", new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase)
                    { { "@GroupNo", group }});
                }
                catch (Exception ex)
                {
                    Log.Instance.WriteNew(ex);
                    throw ex;
                }
                while (sqlReader.Read())
                {
                    // Each group row is compared with every scale, so a scale that matches two
                    // rows is added twice.
                    foreach (var scale in allscales)
                    {
                        if (scale.DeviceID.Equals((sqlReader["DeviceID"]).ToString(), StringComparison.CurrentCultureIgnoreCase)
                            &&
                            scale.ServiceLocation.Equals((sqlReader["ServiceLocation"]).ToString(), StringComparison.CurrentCultureIgnoreCase)
                            )
                        {
                            scales.Add(scale);
                        }
                    }
                }
                return scales;
            }
            finally
            {
                if (connection.State != ConnectionState.Closed)
                {
                    connection.Close();
                }
                Log.Instance.WriteNew(LogMesssageType.DeepInfo, "GetScales", "Done");
            }
        }

        /// <summary>
        /// Iterator method: no connection is opened until the first MoveNext, and the connection is
        /// closed when enumeration ends or the enumerator is disposed, so callers should enumerate
        /// fully or dispose it.
        /// </summary>
        public IEnumerable<ScaleGroup> GetScaleGroups()
        {

            Log.Instance.WriteNew(LogMesssageType.DeepInfo, "GetScaleGroups", "Sql Connection Opening");
            List<DeviceSettings> result = new List<DeviceSettings>();
            SqlDataReader sqlReader;
            SqlConnection connection;
            try
            {
                connection = ConnectToDb();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            //----------Excute
            try
            {
                try
                {
                    sqlReader = ExcecuteDbProcedure(connection, "GetScaleGroups", new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase));
                }
                catch (Exception ex)
                {
                    Log.Instance.WriteNew(ex);
                    throw ex;
                }
                while (sqlReader.Read())
                {
                    // Each ScaleGroup is built from the reader's current row while the connection
                    // is still open.
                    yield return new ScaleGroup(sqlReader);
                }
            }
            finally
            {
                if (connection.State != ConnectionState.Closed)
                {
                    connection.Close();
                }
                Log.Instance.WriteNew(LogMesssageType.DeepInfo, "GetScales", "Done");
            }
        }

        /// <summary>
        /// Loads the products of one scale group, including each product's pending change type,
        /// through GetProductByScaleGroup.
        /// </summary>
        public List<DatabaseProduct> GetProductByScaleGroup(int group)
        {
            Log.Instance.WriteNew(LogMesssageType.DeepInfo, "GetScales", "Sql Connection Opening");

            SqlConnection connection;

            List<DatabaseProduct> products = new List<DatabaseProduct>();
            SqlDataReader sqlReader;
            try
            {
                // Opening the connection and executing the procedure share one catch, so both
                // kinds of failure are logged and rethrown.
                connection = ConnectToDb();
                sqlReader = ExcecuteDbProcedure(connection, "GetProductByScaleGroup", new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase)
                    { { "@GroupNo", group }});
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
                throw ex;
            }
            while (sqlReader.Read())
            {
                products.Add(new DatabaseProduct(sqlReader));
            }
            // Closes the connection only after every row has been read into products, because
            // DatabaseProduct reads from the live reader.
            DisconnectDb(connection);
            return products;
        }

        /// <summary>
        /// Records an incoming call with the CallList_ins procedure; any failure is logged and
        /// swallowed, so callers get no signal that the insert failed.
        /// </summary>
        public void CallerIDAddCallResive(MessageArgumentCallerIDResivePhoneNumber item)
        {
            try
            {
                SqlConnection connection = new SqlConnection(connectionString);

                SqlCommand cmd = new SqlCommand("CallList_ins", connection);
                cmd.CommandType = CommandType.StoredProcedure;
                using (SqlCommand command = cmd)
                {
                    connection.Open();
                    command.Parameters.AddWithValue("TelNumber", item.PhoneNumber);
                    // A missing city code defaults to "51".
                    command.Parameters.AddWithValue("CodeCity", item.CityCode ?? "51");
                    // The call date and time are taken from the local clock at insert time, not
                    // from the device; the '/' in the format is the culture's date separator, so
                    // output such as "2024/01/05" depends on the current culture.
                    command.Parameters.AddWithValue("D_CallList", DateTime.Now.ToString("yyyy/MM/dd"));
                    command.Parameters.AddWithValue("T_CallList", DateTime.Now.ToString("HH:mm"));
                    command.Parameters.AddWithValue("DeviceID", item.SerialNumber);
                    command.Parameters.AddWithValue("C_CustomerDefult", DBNull.Value);
                    command.Parameters.AddWithValue("linePort", item.DeviceLine);

                    command.Parameters.Add("@ReturnVal", SqlDbType.Int).Direction = ParameterDirection.ReturnValue;

                    command.ExecuteNonQuery();
                    connection.Close(); 
                }
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
            }
        }

        #region Other MEthods

        /// <summary>
        /// Closes the connection and logs; callers use it only on their success paths.
        /// </summary>
        private void DisconnectDb(SqlConnection connection)
        {
            connection.Close();
            Log.Instance.WriteNew(LogMesssageType.DeepInfo, "DisconnectDb", "Done");
        }

        private SqlDataReader ExcecuteDbProcedure(SqlConnection connection, string Procedure, Dictionary<string, object> parameters = null)
        {
            SqlCommand command = new SqlCommand($"exec {Procedure} ")
            {
                Connection = connection
            };

            bool isFirst = true;
            if (parameters != null)
            {
                foreach (var item in parameters)
                {
                    // The comma goes before every key except the first, so the argument list has
                    // no leading or trailing comma.
                    if (!isFirst)
                    {
                        command.CommandText += ",";
                    }

                    command.CommandText += item.Key;

                    command.Parameters.AddWithValue(item.Key, item.Value);
                    isFirst = false;
                }
            }

            Log.Instance.WriteNew(LogMesssageType.DeepInfo, "ExcecuteProcedureQuery", "Excecute sql = ", command.CommandText);

            return command.ExecuteReader();
        }

        #endregion Other MEthods

        #region factor

        /// <summary>
        /// Maps null or empty to "0", so numeric columns never receive an empty string; any other
        /// text, even if not numeric, is passed through unchanged.
        /// </summary>
        private string VoidEmptyStringNumber(string value)
        {
            return string.IsNullOrEmpty(value) ? "0" : value;
        }

        public void SaveFactorold(ScaleFactorBase factor)
        {
            lock (LockPad)
            {
                Log.Instance.WriteNew(LogMesssageType.DeepInfo, "SaveFactor", "Start function");

                var sqlConnection = ConnectToDb();

                try
                {
                    #region SqlQueryMake

                    string sqlQuery;

                    try
                    {
                        Log.Instance.WriteNew(LogMesssageType.DeepInfo, "SaveFactor", "Sql Connection Closeing");
                        {
                            // ConnectToDb returns an open connection, so it is closed and reopened
                            // here before the batch runs.
                            if (sqlConnection.State != ConnectionState.Closed)
                                sqlConnection.Close();
                        }
                        Log.Instance.WriteNew(LogMesssageType.DeepInfo, "SaveFactor", "Sql Connection Opening");
                        sqlConnection.Open();

                        sqlQuery = "";

                        sqlQuery += "DELETE FROM ScaleFactor WHERE FactorDate = @FactorDate"
                            + " AND FactorNumber = @FactorNumber AND Scale = @Scale";

                        sqlQuery += "\ndeclare @FactorID int =0 ";

                        sqlQuery += "\n INSERT INTO ScaleFactor([Cashier],[FactorDate],[FactorTime],[MemoryNumber],[FactorNumber] " +
                            " ,[OffPercent] ,[ProductCount],[ScaleName],[SumAll],[SumTotal],[Tax],[Scale]) " +
                            " VALUES(@Cashier, @FactorDate, @FactorTime, @MemoryNumber, @FactorNumber, @OffPercent," +
                            " @ItemCount, @ScaleName, @SumAll, @SumTotal, @Tax, @Scale)";
                        // SCOPE_IDENTITY gives the ID of the header inserted just above in this
                        // same batch, and every item insert below uses it as FactorID.
                        sqlQuery += "\nSELECT @FactorID = SCOPE_IDENTITY()";
                        sqlQuery += "\n DELETE FROM ScaleFactorItems WHERE FactorDate = @FactorDate " +
                            "AND FactorNumber = @FactorNumber AND Scale = @Scale";

                        // Each item gets its own numbered parameters; with two items the batch
                        // references @Price0 and @Price1, which must match the names bound in the
                        // second loop below.
                        for (int i = 0; i <= factor.Items.Count - 1; i++)
                        {
                            sqlQuery += "\n INSERT INTO ScaleFactorItems([FactorID],[FactorNumber], [FactorDate], " +
                                "[ItemCount], [MemoryNumberItem],  [Price],[ProductCode], [UnitPrice], [WeightOrCount], " + 
                                "[Scale]) " + " VALUES(@FactorID, @FactorNumber, @FactorDate, @ItemCount, @MemoryNumberItem" + i
                                + ", @Price" + i + ", @ProductCode" + i + ", @UnitPrice" + i + ", @WeightOrCount" + i + ", @Scale)";
                        }

                        Log.Instance.WriteNew(LogMesssageType.DeepInfo, "SaveFactor", "Sql Text :", sqlQuery);

                        SqlCommand sqlCommand = new SqlCommand(sqlQuery);
                        sqlCommand.Connection = sqlConnection;
                        sqlCommand.Parameters.AddWithValue("@Cashier", (object)factor.Cashier ?? "");
                        sqlCommand.Parameters.AddWithValue("@FactorDate", factor.Date ?? "");
                        sqlCommand.Parameters.AddWithValue("@FactorTime", factor.Time ?? "");
                        sqlCommand.Parameters.AddWithValue("@MemoryNumber", VoidEmptyStringNumber(factor.MemoryNumber));
                        sqlCommand.Parameters.AddWithValue("@FactorNumber", VoidEmptyStringNumber(factor.Number));
                        sqlCommand.Parameters.AddWithValue("@OffPercent", VoidEmptyStringNumber(factor.Off));
                        sqlCommand.Parameters.AddWithValue("@ItemCount", factor.Items.Count);
                        sqlCommand.Parameters.AddWithValue("@ScaleName", factor.ScaleName ?? "");
                        sqlCommand.Parameters.AddWithValue("@SumAll", VoidEmptyStringNumber(factor.SumAll));
                        sqlCommand.Parameters.AddWithValue("@SumTotal", VoidEmptyStringNumber(factor.SumTotal));
                        sqlCommand.Parameters.AddWithValue("@Tax", VoidEmptyStringNumber(factor.Tax));
                        // @Scale is filled from ScaleName, with an empty name becoming "0", and it
                        // is the key used by both DELETE statements.
                        sqlCommand.Parameters.AddWithValue("@Scale", VoidEmptyStringNumber(factor.ScaleName));
                        for (int i = 0; i <= factor.Items.Count - 1; i++)
                        {
                            sqlCommand.Parameters.AddWithValue("@MemoryNumberItem" + i, VoidEmptyStringNumber(factor.Items[i].MemoryNumber));
                            sqlCommand.Parameters.AddWithValue("@Price" + i, VoidEmptyStringNumber(factor.Items[i].Price));
                            sqlCommand.Parameters.AddWithValue("@ProductCode" + i, VoidEmptyStringNumber(factor.Items[i].ProductCode));
                            sqlCommand.Parameters.AddWithValue("@UnitPrice" + i, VoidEmptyStringNumber(factor.Items[i].UnitPrice));
                            sqlCommand.Parameters.AddWithValue("@WeightOrCount" + i, VoidEmptyStringNumber(factor.Items[i].WeightOrCount));
                        }
                        sqlCommand.ExecuteNonQuery();

                        Log.Instance.WriteNew(LogMesssageType.DeepInfo, "SaveFactor", "Sql connection close ");
                        sqlConnection.Close(); //Mikhahim faghat ye bar va ba ghataiat close beshe

                        Log.Instance.WriteNew(LogMesssageType.DeepInfo, "SaveFactor", "Done");
                    }
                    catch (Exception ex)
                    {
                        Log.Instance.WriteNew(ex);
                        Log.Instance.WriteNew(LogMesssageType.DeepInfo, "SaveFactor", "Close connection");
                        sqlConnection.Close();
                        return;
                    }

                    #endregion
                }
                catch (Exception ex)
                {
                    Log.Instance.WriteNew(ex);
                }
            }
        }

        /// <summary>
        /// The column order and types must match the dbo.ScaleFactorItemType table type, because
        /// rows are added positionally in SaveFactor.
        /// </summary>
        private static DataTable CreateFactorItemDataTable()
        {
            DataTable dt = new DataTable
                {
                    Columns =
                 {
                     { "MemoryNumberItem", typeof( int ) },
                     { "Price", typeof( decimal ) },
                     { "ProductCode", typeof( int ) },
                     { "UnitPrice", typeof( decimal ) },                     
                     { "WeightOrCount", typeof( decimal ) }
                 }
                };
            return dt;
        }

        /// <summary>
        /// Saves an invoice with its items in a single call to InsertScaleFactorWithItems, passing
        /// the items as a table-valued parameter. Numeric text that fails to parse becomes 0; item
        /// parse failures are logged and the row is still added. Failures are logged, not rethrown,
        /// and the connection is always closed.
        /// </summary>
        public void SaveFactor(ScaleFactorBase factor)
        {
            lock (LockPad)
            {
                Log.Instance.WriteNew(LogMesssageType.DeepInfo, "SaveFactor", "Start function");

                var sqlConnection = ConnectToDb();

                #region SqlQueryMake

                try
                {

                    if (sqlConnection.State != ConnectionState.Open)
                    {
                        Log.Instance.WriteNew(LogMesssageType.DeepInfo, "SaveFactor", "Sql Connection Opening");
                        sqlConnection.Open();
                    }

                    SqlCommand command = new SqlCommand("InsertScaleFactorWithItems", sqlConnection)
                    {
                        CommandType = CommandType.StoredProcedure
                    };

                    int number = 0, memoryNumber = 0, scaleName = 0, productCount = 0;
                    float sumAll = 0, sumTotal = 0, tax = 0;
                    string factorDate = "", factorTime = "";
                    Log.Instance.WriteNew(LogMesssageType.DeepInfo, "SaveFactor", "Add Factor", factor);

                    // TryParse sets its out value to 0 on failure, so a missing or non-numeric
                    // header field is sent as 0 without any log entry.
                    Int32.TryParse(factor.Number, out number);
                    Int32.TryParse(factor.MemoryNumber, out memoryNumber);                        

                    // The scale name is parsed as an integer and sent as @ScaleNumber; a
                    // non-numeric name becomes 0.
                    Int32.TryParse(factor.ScaleName, out scaleName);

                    Int32.TryParse(factor.ProductCount, out productCount);

                    // Float fields are parsed with the invariant culture and NumberStyles.Any, so
                    // "1,234.5" reads as 1234.5 whatever the machine's culture.
                    Single.TryParse(factor.SumAll, NumberStyles.Any, CultureInfo.InvariantCulture, out sumAll);
                    Single.TryParse(factor.SumTotal, NumberStyles.Any, CultureInfo.InvariantCulture, out sumTotal);
                    Single.TryParse(factor.Tax, NumberStyles.Any, CultureInfo.InvariantCulture, out tax);
                    factorDate = factor.Date;
                    factorTime = factor.Time;
                    DataTable dt = CreateFactorItemDataTable();

                    for (int i = 0; i <= factor.Items.Count - 1; i++)
                    {
                        var item = factor.Items[i];
                        Log.Instance.WriteNew(LogMesssageType.DeepInfo, "SaveFactor", "Add factorItem", item);
                        int memoryNumberItem = 0;
                        float price = 0;
                        int ProductCode = 0;
                        float UnitPrice = 0;
                        float WeightOrCount = 0;


                        if (!int.TryParse(item.MemoryNumber, out memoryNumberItem))
                        {
                            Log.Instance.WriteNew(LogMesssageType.Error, "Cant parse value to int for MemoryNumber in factor ! MemoryNumber =" + item.MemoryNumber + ", FactorNumber" + factor.Number + " ");
                        }
                        if (!float.TryParse(item.Price, NumberStyles.Any, CultureInfo.InvariantCulture, out price))
                        {
                            Log.Instance.WriteNew(LogMesssageType.Error, "Cant parse value to float for Price in factor ! Price =" + item.Price + ", FactorNumber" + factor.Number + " ");
                        }
                        if (!float.TryParse(item.UnitPrice, NumberStyles.Any, CultureInfo.InvariantCulture, out UnitPrice))
                        {
                            Log.Instance.WriteNew(LogMesssageType.Error, "Cant parse value to float for UnitPrice in factor ! Price =" + item.UnitPrice + ", FactorNumber" + factor.Number + " ");
                        }
                        if (!int.TryParse(item.ProductCode, NumberStyles.Any, CultureInfo.InvariantCulture, out ProductCode))
                        {
                            Log.Instance.WriteNew(LogMesssageType.Error, "Cant parse value to int for ProductCode in factor ! Price =" + item.ProductCode + ", FactorNumber" + factor.Number + " ");
                        }
                        if (!float.TryParse(item.WeightOrCount, NumberStyles.Any, CultureInfo.InvariantCulture, out WeightOrCount))
                        {
                            Log.Instance.WriteNew(LogMesssageType.Error, "Cant parse value to float for WeightorCount in factor ! weight =" + item.WeightOrCount + ", FactorNumber" + factor.Number + " ");
                        }
                        // Values are added in the column order of CreateFactorItemDataTable:
                        // memory number, price, product code, unit price, weight or count.
                        dt.Rows.Add(new object[]{
                  memoryNumberItem,
                 price,
                  ProductCode,
                  UnitPrice,
                  WeightOrCount
                });
                    }

                    command.Parameters.Add("@FactorNumber", SqlDbType.Int);
                    command.Parameters.Add("@MemoryNumber", SqlDbType.Int);                        
                    command.Parameters.Add("@FactorDate", SqlDbType.VarChar);
                    command.Parameters.Add("@FactorTime", SqlDbType.VarChar);
                    command.Parameters.Add("@ScaleNumber", SqlDbType.Int);
                    command.Parameters.Add("@ProductCount", SqlDbType.Int);
                    command.Parameters.Add("@SumAll", SqlDbType.Decimal);
                    command.Parameters.Add("@SumTotal", SqlDbType.Decimal);
                    command.Parameters.Add("@Tax", SqlDbType.Decimal);


                    // Sent as a structured parameter whose TypeName must name the table type the
                    // procedure expects.
                    var param = command.Parameters.AddWithValue("@Items", dt);
                    param.SqlDbType = SqlDbType.Structured;
                    param.TypeName = "dbo.ScaleFactorItemType";

                    command.Parameters["@FactorNumber"].Value = number;
                    command.Parameters["@MemoryNumber"].Value = memoryNumber;                        
                    command.Parameters["@FactorDate"].Value = factorDate;
                    command.Parameters["@FactorTime"].Value = factorTime;
                    command.Parameters["@ScaleNumber"].Value = scaleName;
                    command.Parameters["@ProductCount"].Value = productCount;
                    command.Parameters["@SumAll"].Value = sumAll;
                    command.Parameters["@SumTotal"].Value = sumTotal;
                    command.Parameters["@Tax"].Value = tax;

                    // Gives the command up to five attempts when SQL Server picks it as a deadlock
                    // victim.
                    ExecWithRetryOnError(command, 5);
                        
                    Log.Instance.WriteNew(LogMesssageType.DeepInfo, "SaveFactor", "Done");
                    
                }
                catch (Exception ex)
                {
                    Log.Instance.WriteNew(ex);
                    return;
                }
                finally
                {
                    Log.Instance.WriteNew(LogMesssageType.DeepInfo, "SaveFactor", "Close connection");
                    sqlConnection.Close();
                }

                #endregion
            }
        }

        /// <summary>
        /// Runs a non-query, retrying only on SQL error 1205 (deadlock victim) with no delay. Any
        /// other SqlException is rethrown at once. With retryCount 5, five deadlocks in a row throw
        /// ExceptionSqlDeadlock; a retryCount of 0 or less runs nothing and returns.
        /// </summary>
        private static void ExecWithRetryOnError(SqlCommand prCommand, int retryCount)
        {
            bool succ = false;
            while (retryCount > 0 && !succ)
            {
                try
                {
                    prCommand.ExecuteNonQuery();
                    succ = true;
                }
                catch (SqlException ex)
                {
                    if (ex.Number != 1205)
                    {
                        throw ex;
                    }
                    retryCount--;
                    if (retryCount == 0)
                    {
                        throw new ExceptionSqlDeadlock("sql command return Deadlock error!\nCommand=" + prCommand.CommandText, ex);
                    }
                }
            }
        }

        /// <summary>
        /// Returns memory numbers that look unsaved: gaps among up to 50 numbers just below the
        /// newest stored memory number, plus every number after it up to the incoming invoice's
        /// memory number.
        /// </summary>
        public IEnumerable<int> GetUnreadedFactor(ScaleFactorBase item)
        {
            List<int> factors = new List<int>();

            using SqlConnection sqlConnection = ConnectToDb();

            if (sqlConnection.State != ConnectionState.Closed)
                sqlConnection.Close();

            Log.Instance.WriteNew(LogMesssageType.DeepInfo, "GetUnreadedFactor", "Sql Connection Opening");
            sqlConnection.Open();

            // The newest invoice is chosen by factor date, then by ID, and its MemoryNumber
            // becomes the reference point; an empty table leaves it at 0.
            string sqlQuery = "select top 1 * from ScaleFactor order by factordate desc,id desc";

            SqlCommand sqlCommand = new SqlCommand(sqlQuery)
            {
                Connection = sqlConnection
            };
            Log.Instance.WriteNew(LogMesssageType.DeepInfo, "GetUnreadedFactor", "Excecute sql = ", sqlCommand.CommandText);
            int memoryNumber = 0;
            using (SqlDataReader reader = sqlCommand.ExecuteReader())
            {
                if (reader.Read())
                    memoryNumber = (Convert.ToInt32(reader["MemoryNumber"]));
            }

            int min = 0;
            // The window starts 50 below the latest memory number, floored at 0; for example, 120
            // gives min 70, and 30 gives min 0.
            if (memoryNumber < 50)
            {
                min = 0;
            }
            else
            {
                min = memoryNumber - 50;
            }
            // ROW_NUMBER plus @min produces candidates min+1 through min+50; with min 70 these are
            // 71 to 120. Fewer candidates appear when ScaleFactor has fewer than 50 rows, and any
            // candidate already stored as a MemoryNumber is dropped.
            sqlCommand.CommandText = "Select ID from(Select top 50 ROW_NUMBER() over(order by ID) + @min as ID from ScaleFactor)as t1 Where Id Not in(Select memorynumber from ScaleFactor where MemoryNumber >= @min)";
            sqlCommand.Parameters.AddWithValue("@min", min);
            sqlCommand.Parameters.AddWithValue("@FactorDate", item.Date);

            using (SqlDataReader reader = sqlCommand.ExecuteReader())
            {
                while (reader.Read())
                {
                    factors.Add(Convert.ToInt32(reader["ID"]));
                }
            }

            // Appends the numbers after the newest stored one; for example, a stored 120 and an
            // incoming MemoryNumber of 123 add 121, 122 and 123. A non-numeric incoming
            // MemoryNumber makes Convert throw.
            for (int i = memoryNumber + 1; i <= Convert.ToInt32(item.MemoryNumber); i++)
            {
                factors.Add(i);
            }

            return factors;
        }

        #endregion factor

        #region Sync

        /// <summary>
        /// Calls DoneScaleProductChangeType with the group, the product's memory number as PLU, its
        /// code and its change type; exceptions are logged and rethrown.
        /// </summary>
        public void UpdateDbProduct(int groupNo, DatabaseProduct product)
        {
            Log.Instance.WriteNew(LogMesssageType.DeepInfo, "GetScales", "Sql Connection Opening");

            SqlConnection connection;

            try
            {
                connection = ConnectToDb();

                SqlDataReader sqlReader = ExcecuteDbProcedure(connection, "DoneScaleProductChangeType", new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase)
                    { { "@GroupNo", groupNo }
                ,{ "@PLU", product.product.MemoryNumber}
                ,{"@Code",product.product.Code }
                ,{"@ChangeType",(int)product.action }
                });
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
                throw ex;
            }

            DisconnectDb(connection);
        }

        /// <summary>
        /// Sets the Group{groupNo} column to null in every row of [Group-PLU]; for example, 3
        /// targets column Group3. Returns true on success and false when any step fails, and
        /// failures are logged first.
        /// </summary>
        public bool ClearItemFromGroup(int groupNo)
        {
            Log.Instance.WriteNew(LogMesssageType.DeepInfo, "GetScales", "Sql Connection Opening");

            try
            {
                SqlConnection connection;
                try
                {
                    connection = ConnectToDb();
                    SqlCommand command = new SqlCommand(string.Format($"update [Group-PLU] set Group{groupNo} = null"))
                    {
                        Connection = connection
                    };
                    command.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    Log.Instance.WriteNew(ex);
                    throw ex;
                }

                DisconnectDb(connection);

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Pairs a product built from the reader's current row with the change type read from that
        /// same row's ChangeType column.
        /// </summary>
        public struct DatabaseProduct
        {
            public ScaleProductBase product;

            public EnSendAction action;

            SqlDataReader sqlreader;

            public DatabaseProduct(SqlDataReader sqlreader)
            {
                this.sqlreader = sqlreader;
                product = new ScaleProductBase(sqlreader);
                // ChangeType must hold one of the EnSendAction integers, 0 to 3, for the cast to
                // name a defined action.
                action = (EnSendAction)Convert.ToInt32(sqlreader["ChangeType"]);
            }

        }
        public enum EnSendAction
        {
            None = 0,
            Add = 1,
            Update = 2,
            Delete = 3
        }

        #endregion Sync

        #region IEquatable
        /// <summary>
        /// Equality rests on DbUniqueID, so comparing two assistants can trigger a database query
        /// on each side the first time.
        /// </summary>
        public bool Equals(CalbevanDbAssistant other)
        {
            return (DbUniqueID == other.DbUniqueID);
        }
        #endregion
    }
}
