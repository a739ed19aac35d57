/*
 * Gives the mobile API access to stored data items: TData is the LINQ to SQL entity for tblData,
 * and two wrapper classes built on MobileAppObject load, save, delete and list rows. Data holds
 * one TData and exposes it through settable properties, including the raw bytes. DataInfo does the
 * same over TDataInfo through db.DataInfoTable, and apart from TSequence its properties are
 * read-only. In both wrappers a Token of zero or less makes Save insert a new row and then store
 * the generated key, and any other Token makes Save update the existing row. The GetList overloads
 * return every row, rows from a key onward, or rows changed since a date, each wrapped in a new
 * object.
 */
using System;
using System.Data.Linq.Mapping;
using System.Linq;

namespace Valtelix.Mobile.WSMobileAppAPI
{
	/// <summary>
	/// Entity for one tblData row; ByteData holds the file contents in the column named Data.
	/// </summary>
	[Table(Name = "tblData")]
	internal class TData : TMobileAppObject
	{
		[Column(IsPrimaryKey = true, Name = "DataPK", IsDbGenerated = true)]
		public int DataPK { get; set; }
		[Column(Name = "DataGUID")]
		public System.Guid DataGUID { get; set; }
		[Column(Name = "TSequence")]
		public int TSequence {get; set;}
		[Column(Name = "UUID")]
		public Guid UUID { get; set; }
		[Column(Name = "FileType")]
		public string FileType { get; set; }
		[Column(Name = "FilePath")]
		public string FilePath { get; set; }
		[Column(Name = "Title")]
		public string Title { get; set; }
		[Column(Name = "Description")]
		public string Description { get; set; }
		[Column(Name = "DataTypeFK")]
		public int DataTypeFK { get; set; }
		/// <summary>
		/// UpdateCheck.Never keeps this column out of the WHERE clause LINQ to SQL builds for
		/// optimistic concurrency, so a change to the bytes alone does not cause a change conflict.
		/// </summary>
		[Column(Name = "Data", UpdateCheck = UpdateCheck.Never)]
		public byte[] ByteData { get; set; }
		[Column(Name = "DateModified")]
		public DateTime DateModified { get; set; }


		public TData() { }

		public TData(TMobileAppObject mo)
			: base(mo)
		{ }

		/// <summary>
		/// Copies every column including DataPK and ByteData; ByteData is an array reference, so
		/// both objects point at the same bytes afterward.
		/// </summary>
		public override void Copy(TMobileAppObject mo)
		{
			this.DataPK = ((TData)mo).DataPK;
			this.DataGUID = ((TData)mo).DataGUID;
			this.TSequence = ((TData)mo).TSequence;
			this.UUID = ((TData)mo).UUID;
			this.FileType = ((TData)mo).FileType;
			this.FilePath = ((TData)mo).FilePath;
			this.Title = ((TData)mo).Title;
			this.Description = ((TData)mo).Description;
			this.DataTypeFK = ((TData)mo).DataTypeFK;
			this.ByteData = ((TData)mo).ByteData;
			this.DateModified = ((TData)mo).DateModified;
		}

		/// <summary>
		/// DataTypeFK becomes -1 and ByteData an empty array, so after Clear, Data.DataType returns
		/// (EDataType)-1 and RawData has length 0, not null.
		/// </summary>
		public override void Clear()
		{
			this.DataPK = 0;
			this.DataGUID = Guid.Empty;
			this.TSequence = 0;
			this.UUID = Guid.Empty;
			this.FileType = "";
			this.FilePath = "";
			this.Title = "";
			this.Description = "";
			this.DataTypeFK = -1;
			this.ByteData = new byte[0];
			this.DateModified = DateTime.MinValue;
		}
	}

	/// <summary>
	/// Read-side wrapper over TDataInfo; it has no RawData property, and only TSequence can be set
	/// from outside.
	/// </summary>
	public class DataInfo : MobileAppObject
	{
		/// <summary>
		/// Starts as an empty TDataInfo and is replaced whole by Load, so properties read the new
		/// row only after a Load that matched one.
		/// </summary>
		private TDataInfo tDataInfo = new TDataInfo();

		internal override void SetDirection()
		{
			mobileAppDirection = EMobileAppDirection.MobileToClient;
		}

		/// <summary>
		/// Key of the loaded row; zero or less means not yet stored, and Save uses that test to
		/// pick insert over update.
		/// </summary>
		public int Token { get { return tDataInfo.DataPK; } }
		public int TSequence { 
			get { return tDataInfo.TSequence; } 
			set { tDataInfo.TSequence = value; } 
		}
		public string DataGUID {get { return FromGuid(tDataInfo.DataGUID); } }
		public string FileType { get { return tDataInfo.FileType; } }
		public string Title { get { return tDataInfo.Title; } }
		public string Description { get { return tDataInfo.Description; } }
		/// <summary>
		/// The enum cast does not check the value, so a key with no matching EDataType member comes
		/// back as a bare number.
		/// </summary>
		public EDataType DataType { get { return (EDataType)tDataInfo.DataTypeFK; } }
		public DateTime DateModified { get { return tDataInfo.DateModified; } }

		public DataInfo() : base() { }
		public DataInfo(int token)
			: base(token)
		{ }
		public DataInfo(int token, DatabaseManager dbm)
			: base(token, dbm)
		{ }
		internal DataInfo(Database db, TDataInfo tmao)
			: base(db, tmao)
		{ }
		internal DataInfo(Database db, int token)
			: base(db, token)
		{ }
		public DataInfo(Guid tGuid, int tSequence)
			: base(tGuid, tSequence)
		{ }
		public DataInfo(Guid tGuid, int tSequence, DatabaseManager dbm)
			: base(tGuid, tSequence, dbm)
		{ }
 
        public override string ToString()
        {
            return string.Format("{0} - {1}/{2}", Token, DataGUID, TSequence);
        }

		/// <summary>
		/// Keeps the given entity itself rather than copying it, so later setter calls change that
		/// same instance.
		/// </summary>
		internal override void Load(Database db, TMobileAppObject tmao)
		{
			tDataInfo = (TDataInfo)tmao;
		}

		/// <summary>
		/// Calls Load for each match in turn, so the last row wins; if nothing matches, the current
		/// tDataInfo stays as it was.
		/// </summary>
		internal override void Load(Database db, int token)
		{

			IQueryable<TDataInfo> t = null;
			t = db.DataInfoTable.Where(ttable => ttable.DataPK == token);

			if (t != null)
				foreach (TDataInfo tdataInfo in t)
					Load(db, tdataInfo);
		}

		/// <summary>
		/// Looks up by the pair DataGUID and TSequence; both must match.
		/// </summary>
		internal override void Load(Database db, Guid tGuid, int tSequence)
		{
			IQueryable<TDataInfo> t = null;
			t = db.DataInfoTable.Where(ttable => ttable.DataGUID == tGuid && ttable.TSequence == tSequence);

			if (t != null)
				foreach (TDataInfo tdataInfo in t)
					Load(db, tdataInfo);
		}

		/// <summary>
		/// Returns Token after the save; with no stored row found on update it still returns the
		/// old Token.
		/// </summary>
		internal override int Save(Database db)
		{
			if (this.Token <= 0)
			{
				// Inserts a new TDataInfo built from the current one, not tDataInfo itself, then
				// after SubmitChanges copies its DataPK back; for example a stored key of 42 makes
				// Token 42, and the next Save takes the update branch.
				var tDataToSave = new TDataInfo(tDataInfo);
				tDataToSave.DateModified = DateTime.Now;
				db.DataInfoTable.InsertOnSubmit(tDataToSave);
				db.WS_DRS.SubmitChanges();
				tDataInfo.DataPK = tDataToSave.DataPK;
			}
			else
			{
				// Fetches the stored row by Token so the update runs against the entity the data
				// context returned.
				TDataInfo tData = null;
				IQueryable<TDataInfo> t = null;
				t = db.DataInfoTable.Where(ttable => ttable.DataPK == Token);

				if (t != null)
					foreach (TDataInfo tdata in t)
						tData = tdata;

				if (tData != null)
				{
					// Copy runs first and DateModified is set after it; in the other order Copy
					// would put back the old date held in tDataInfo.
					tData.Copy(tDataInfo);
					tData.DateModified = DateTime.Now;
				}

				// Runs even when no row matched, in which case nothing is written.
				db.WS_DRS.SubmitChanges();
			}
			return this.Token;
		}

		/// <summary>
		/// Marks the held TDataInfo for deletion and submits at once; Token in memory keeps its old
		/// value afterward.
		/// </summary>
		internal override void Remove(Database db)
		{
			db.DataInfoTable.DeleteOnSubmit(tDataInfo);
			db.WS_DRS.SubmitChanges();
		}
		internal override System.Collections.Generic.IList<MobileAppObject> GetList(Database db)
		{
			System.Collections.Generic.IList<MobileAppObject> toReturn = new System.Collections.Generic.List<MobileAppObject>();

			IQueryable<TDataInfo> t = null;
			t = db.DataInfoTable.Select(ttable => ttable);

			if (t != null)
				foreach (TDataInfo tdataInfo in t)
					toReturn.Add(new DataInfo(db, tdataInfo));

			return toReturn;

		}

		/// <summary>
		/// The test is &gt;=, so the row whose key equals sinceToken is included: sinceToken 5
		/// returns 5, 6 and up.
		/// </summary>
		internal override System.Collections.Generic.IList<MobileAppObject> GetList(Database db, int sinceToken)
		{
			System.Collections.Generic.IList<MobileAppObject> toReturn = new System.Collections.Generic.List<MobileAppObject>();

			IQueryable<TDataInfo> t = null;
			t = db.DataInfoTable.Where(ttable => ttable.DataPK >= sinceToken);

			if (t != null)
				foreach (TDataInfo tdataInfo in t)
					toReturn.Add(new DataInfo(db, tdataInfo));

			return toReturn;
		}

		/// <summary>
		/// Inclusive on DateModified, which Save sets from DateTime.Now, so the date passed in must
		/// be in the same local time.
		/// </summary>
		internal override System.Collections.Generic.IList<MobileAppObject> GetList(Database db, DateTime sinceModifiedDate)
		{
			System.Collections.Generic.IList<MobileAppObject> toReturn = new System.Collections.Generic.List<MobileAppObject>();

			IQueryable<TDataInfo> t = null;
			t = db.DataInfoTable.Where(ttable => ttable.DateModified >= sinceModifiedDate);

			if (t != null)
				foreach (TDataInfo tdataInfo in t)
					toReturn.Add(new DataInfo(db, tdataInfo));

			return toReturn;
		}

	}


	/// <summary>
	/// Full wrapper over one TData row, with the file bytes in RawData and every field settable.
	/// </summary>
	public class Data : MobileAppObject
	{
		private TData tData = new TData();

		internal override void SetDirection()
		{
			mobileAppDirection = EMobileAppDirection.MobileToClient;
		}

		/// <summary>
		/// Settable here, unlike DataInfo.Token; setting a positive value makes the next Save
		/// update that row instead of inserting.
		/// </summary>
		public int Token { get { return tData.DataPK; } set { tData.DataPK = value; } }
		/// <summary>
		/// Converts through FromGuid and ToGuid, so the string form depends on those helpers.
		/// </summary>
		public string DataGUID { get { return FromGuid(tData.DataGUID); } set { tData.DataGUID = ToGuid(value); } }
		public int TSequence { get { return tData.TSequence; } set { tData.TSequence = value; } }
		public string FileType { get { return tData.FileType; } set { tData.FileType = value; } }
		public string Title { get { return tData.Title; } set { tData.Title = value; } }
		public string Description { get { return tData.Description; } set { tData.Description = value; } }
		/// <summary>
		/// Returns and stores the array reference itself, with no copy.
		/// </summary>
		public byte[] RawData { get { return tData.ByteData; } set { tData.ByteData = value; } }
		public EDataType DataType { get { return (EDataType)tData.DataTypeFK; } set { tData.DataTypeFK = (int)value; } }
		public string UUID { get { return FromGuid(tData.UUID); } set { tData.UUID = ToGuid(value); } }
		public DateTime DateModified { get { return tData.DateModified; } }

		public Data() : base() { }
		public Data(int token)
			: base(token)
		{ }
		public Data(int token, DatabaseManager dbm)
			: base(token, dbm)
		{ }
		internal Data(Database db, TData tmao)
			: base(db, tmao)
		{ }
		internal Data(Database db, int token)
			: base(db, token)
		{ }
		public Data(Guid tGuid, int tSequence)
			: base(tGuid, tSequence)
		{ }
		public Data(Guid tGuid, int tSequence, DatabaseManager dbm)
			: base(tGuid, tSequence, dbm)
		{ }
 
        public override string ToString()
        {
            return string.Format("{0} - {1}/{2}", Token, DataGUID, TSequence);
        }

		internal override void Load(Database db, TMobileAppObject tmao)
		{
			// Stores the passed entity; the wrapper and the data context then share that TData.
			tData = (TData)tmao;
		}

		internal override void Load(Database db, int token)
		{

			IQueryable<TData> t = null;
			// Every match goes through Load, leaving the last one; with no match tData is left
			// unchanged.
			t = db.DataTable.Where(ttable => ttable.DataPK == token);

			if (t != null)
				foreach (TData tdata in t)
					Load(db, tdata);
		}

		internal override void Load(Database db, Guid tGuid, int tSequence)
		{
			IQueryable<TData> t = null;
			t = db.DataTable.Where(ttable => ttable.DataGUID == tGuid && ttable.TSequence == tSequence);

			if (t != null)
				foreach (TData tdata in t)
					Load(db, tdata);
		}

		/// <summary>
		/// Same insert-or-update rule as DataInfo.Save, on DataTable; the insert copies DataPK back
		/// from the inserted entity, which LINQ to SQL fills after SubmitChanges because the key is
		/// DbGenerated.
		/// </summary>
		internal override int Save(Database db)
		{
			if (this.Token <= 0)
			{
				var tDataToSave = new TData(tData);
				tDataToSave.DateModified = DateTime.Now;
				db.DataTable.InsertOnSubmit(tDataToSave);
				db.WS_DRS.SubmitChanges();
				tData.DataPK = tDataToSave.DataPK;
			}
			else
			{
				TData tDataToUpdate = null;
				IQueryable<TData> t = null;
				t = db.DataTable.Where(ttable => ttable.DataPK == Token);

				if (t != null)
					foreach (TData tdata in t)
						tDataToUpdate = tdata;

				if (tDataToUpdate != null)
				{
					// Copy also writes tData's DataPK onto the found row; that value equals Token,
					// since it was the key used for the lookup.
					tDataToUpdate.Copy(tData);
					tDataToUpdate.DateModified = DateTime.Now;
				}

				// Submitted even if no row matched, and then nothing is written.
				db.WS_DRS.SubmitChanges();
			}
			return this.Token;
		}

		/// <summary>
		/// Deletes the row of the held TData and submits straight away.
		/// </summary>
		internal override void Remove(Database db)
		{
			db.DataTable.DeleteOnSubmit(tData);
			db.WS_DRS.SubmitChanges();
		}
		/// <summary>
		/// Reads the whole table, RawData bytes included, and wraps each row in a new Data.
		/// </summary>
		internal override System.Collections.Generic.IList<MobileAppObject> GetList(Database db)
		{
			System.Collections.Generic.IList<MobileAppObject> toReturn = new System.Collections.Generic.List<MobileAppObject>();

			IQueryable<TData> t = null;
			t = db.DataTable.Select(ttable => ttable);

			if (t != null)
				foreach (TData tdata in t)
					toReturn.Add(new Data(db, tdata));

			return toReturn;

		}

		/// <summary>
		/// Inclusive like DataInfo: passing the last key already seen returns that row again.
		/// </summary>
		internal override System.Collections.Generic.IList<MobileAppObject> GetList(Database db, int sinceToken)
		{
			System.Collections.Generic.IList<MobileAppObject> toReturn = new System.Collections.Generic.List<MobileAppObject>();

			IQueryable<TData> t = null;
			t = db.DataTable.Where(ttable => ttable.DataPK >= sinceToken);

			if (t != null)
				foreach (TData tdata in t)
					toReturn.Add(new Data(db, tdata));

			return toReturn;
		}

		/// <summary>
		/// Rows stamped on or after the given time, compared with DateModified as set by Save.
		/// </summary>
		internal override System.Collections.Generic.IList<MobileAppObject> GetList(Database db, DateTime sinceModifiedDate)
		{
			System.Collections.Generic.IList<MobileAppObject> toReturn = new System.Collections.Generic.List<MobileAppObject>();

			IQueryable<TData> t = null;
			t = db.DataTable.Where(ttable => ttable.DateModified >= sinceModifiedDate);

			if (t != null)
				foreach (TData tdata in t)
					toReturn.Add(new Data(db, tdata));

			return toReturn;
		}

	}


}
