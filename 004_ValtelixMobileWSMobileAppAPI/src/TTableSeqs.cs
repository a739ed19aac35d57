/*
 * Maps one row of the TableSeqs table for LINQ to SQL, pairing a table name with a sequence value
 * keyed by _id; Copy and Clear let the shared base type fill or reset an instance.
 */
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Data.SqlClient;

using Valtelix.Mobile.WSMobileAppAPI.Properties;

namespace Valtelix.Mobile.WSMobileAppAPI
{
  [Table(Name = "TableSeqs")]
  internal class TTableSeqs : TMobileAppObject
  {
    /// <summary>
    /// Not marked as database-generated, so the caller supplies the key.
    /// </summary>
    [Column(IsPrimaryKey = true, Name = "_id")]
    public long _id { get; set; }
    [Column(Name = "TableName")]
    public string TableName { get; set; }
    [Column(Name = "TableSeq")]
    public long TableSeq { get; set; }


    public TTableSeqs()
    { }

    public TTableSeqs(TMobileAppObject mo)
      : base(mo)
    {
    }

    public override void Copy(TMobileAppObject mo)
    {
      _id = ((TTableSeqs)mo)._id;
      TableName = ((TTableSeqs)mo).TableName;
      TableSeq = ((TTableSeqs)mo).TableSeq;
    }

    public override void Clear()
    {
      _id = 0;
      TableName = "";
      TableSeq = 0;
    }
  }
}
