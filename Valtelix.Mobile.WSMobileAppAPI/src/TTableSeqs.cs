/*
 * Maps a TableSeqs row to an object for LINQ to SQL; the row pairs a table name with a long
 * sequence value. Copy duplicates the three columns, and Clear zeroes and empties them.
 */
using System.Data.SqlClient;
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace Valtelix.Mobile.WSMobileAppAPI
{
    /// <summary>
    /// TTableSeqs - Class for encapsulating TableSeqs
    /// </summary>
    [Table(Name = "TableSeqs")]
    class TTableSeqs : TMobileAppObject
    {
        long __id = 0;
        string _TableName;
        long _TableSeq = 0;

        /// <summary>
        /// Unlike most keys in these classes, this one is not IsDbGenerated, so the caller must set
        /// _id before insert; two new objects left at 0 would collide on the key.
        /// </summary>
        [Column(IsPrimaryKey = true, Name = "_id")]
        public long _id
        {
            get { return __id; }
            set { __id = value; }
        }

        [Column(Name = "TableName")]
        public string TableName
        {
            get { return _TableName; }
            set { _TableName = value; }
        }

        [Column(Name = "TableSeq")]
        public long TableSeq
        {
            get { return _TableSeq; }
            set { _TableSeq = value; }
        }

        public TTableSeqs() { }

        public TTableSeqs(TMobileAppObject mo) : base(mo) { }

        public override void Copy(TMobileAppObject mo)
        {
            this._id = ((TTableSeqs)mo)._id;
            this.TableName = ((TTableSeqs)mo).TableName;
            this.TableSeq = ((TTableSeqs)mo).TableSeq;
        }

        public override void Clear()
        {
            this._id = 0;
            this.TableName = "";
            this.TableSeq = 0;
        }
    }
}
