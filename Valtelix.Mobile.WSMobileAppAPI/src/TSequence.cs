/*
 * Maps rows of tblTableSeqs for LINQ to SQL, each pairing a table name with its current sequence
 * value and its insert and update dates. Sequence queries these rows by TableName. Copy lets one
 * instance take over another's values, and Clear resets an instance to blank values.
 */
using System;
using System.Data.Linq.Mapping;

namespace Valtelix.Mobile.WSMobileAppAPI
{
    [Table(Name = "tblTableSeqs")]
    class TSequence : TMobileAppObject
    {
        int tableSeqPK;
        string tableName;
        long tableSeq=0;
        DateTime updatedDate;
        DateTime insertedDate;

        /// <summary>
        /// TableSeqPK is the only column marked as primary key.
        /// </summary>
        [Column(IsPrimaryKey = true, Name = "TableSeqPK")]
        public int TableSeqPK
        {
            get { return tableSeqPK; }
            set { tableSeqPK = value; }
        }
        [Column(Name = "TableName")]
        public string TableName
        {
            get { return tableName; }
            set { tableName = value; }
        }
        [Column(Name = "TableSeq")]
        public long TableSeq
        {
            set { tableSeq = value; }
            get { return tableSeq; }
        }
        [Column(Name = "UpdatedDate")]
        public DateTime UpdatedDate
        {
            set { updatedDate = value; }
            get { return updatedDate; }
        }
        [Column(Name = "InsertedDate")]
        public DateTime InsertedDate
        {
            set { insertedDate = value; }
            get { return insertedDate; }
        }

        #region CTOR
        public TSequence() : base() { }
        public TSequence(TMobileAppObject mo) : base(mo) { }

        #endregion

        #region Copy and Compare        
        /// <summary>
        /// Casts its argument to TSequence, so passing any other TMobileAppObject throws
        /// InvalidCastException. All five mapped values are copied, key included.
        /// </summary>
        public override void Copy(TMobileAppObject mo)
        {
            this.TableSeqPK = ((TSequence)mo).TableSeqPK;
            this.TableName = ((TSequence)mo).TableName;
            this.TableSeq = ((TSequence)mo).TableSeq;
            this.UpdatedDate = ((TSequence)mo).UpdatedDate;
            this.InsertedDate = ((TSequence)mo).InsertedDate;
        }

        public override void Clear()
        {
            // Resets to zero keys and counters, an empty string rather than null for TableName,
            // and DateTime.MinValue for both dates.
            this.TableSeqPK = 0;
            this.TableName = "";
            this.TableSeq = 0;
            this.UpdatedDate = DateTime.MinValue;
            this.InsertedDate = DateTime.MinValue;
        }
        #endregion
    }
}
