/*
 * Holds one scale group, either empty or filled from the current row of an SqlDataReader by column
 * name.
 */
using System;
using System.Data.SqlClient;

namespace Calbevan.Tray.Common
{
  public class ScaleGroup
  {
    public ScaleGroup()
    {
    }

    public ScaleGroup(SqlDataReader sqlreader)
    {
      GroupNo = Convert.ToInt32(sqlreader["GroupNo"]);
      // Convert.ToString turns a DBNull column into an empty string, whereas Convert.ToInt32 above
      // throws on DBNull.
      GroupName = Convert.ToString(sqlreader["GroupName"]);
      Description = Convert.ToString(sqlreader["Description"]);
    }

    public int GroupNo { get; set; }

    public string GroupName { get; set; }

    public string Description { get; set; }
  }
}
