using System;
using System.Collections.Generic;
using System.Linq;

namespace Valtelix.Mobile.WSMobileAppAPI
{
	/// <summary>
	/// A Data is a collection of character or integer items that make up a logical block for transfer to and from Mobile Applications. Text notes and jpeg images are examples of the data encapsulated by a Data. <br></br><br>Nothing about the contents of a Data is examined therefore the contents may be encrypted or encoded in anyway as long as the types used to represent the encrypted or encoded values are withing the bounds char, short and byte. </br>
	/// </summary>
	public class Data : MobileAppObject
	{
		#region Properties
		/// <summary>
		/// Data records travel from the mobile app to the client.
		/// </summary>
		internal override void SetDirection()
		{
			mobileAppDirection = EMobileAppDirection.MobileToClient;
		}

		/// <summary>
		/// A token is the simple data type by which an integration partner uniquely identifies an 
		/// object, does not work well across two client installations.
		/// In the database this is the TAPPOBJECT.MOBILEAPPPK
		/// </summary>
		public int Token
		{
			get
			{
				return tData.DataPK;
			}
			// Setting Token to a positive value makes Save update the row with that key instead of
			// inserting one.
			set
			{
				tData.DataPK = value;
			}
		}

		/// <summary>
		/// Primary unique way of identifying an object, 128 bit GUID 
		/// In the database this is the TAPPOBJECT.MOBILEAPPGUID
		/// </summary>
		public string DataGUID
		{
			get
			{
				return FromGuid(tData.DataGUID);
			}
			// The GUID is stored as a Guid; the string is converted with ToGuid when set and
			// turned back with FromGuid when read.
			set
			{
				tData.DataGUID = ToGuid(value);
			}
		}

		/// <summary>
		/// A sequence number is a number given counting up from start to end when a GUID is the primary or unique key for an object.
		/// </summary>
		public int TSequence
		{
			get
			{
				return tData.TSequence;
			}
			set
			{
				tData.TSequence = value;
			}
		}

		/// <summary>
		/// File extension
		/// </summary>
		public string FileType 
		{
			get 
			{
				return tData.FileType; 
			}
			set
			{
				tData.FileType = value;
			}
		}

		/// <summary>
		/// Title for display
		/// </summary>
		public string Title
		{
			get 
			{
				return tData.Title; 
			}
			set
			{
				tData.Title = value;
			}
		}

		/// <summary>
		/// Description
		/// </summary>
		public string Description
		{
			get 
			{ 
				return tData.Description; 
			}
			set
			{
				tData.Description = value;
			}
		}

		/// <summary>
		/// Raw file data in byte format
		/// </summary>
		public byte[] RawData
		{
			get
			{ 
				return tData.ByteData;
			}
			set
			{ 
				tData.ByteData = value; 
			}
		}
		/// <summary>
		/// Text
		/// </summary>
		public EDataType DataType
		{
			get 
			{
				return (EDataType)tData.DataTypeFK; 
			}
			set
			{
				tData.DataTypeFK = (int)value;
			}
		}

		/// <summary>
		/// A Unique ID for finding a directory
		/// </summary>
		public string UUID
		{
			get
			{
				return FromGuid(tData.UUID);
			}
			set
			{
				tData.UUID = ToGuid(value);
			}
		}

		/// <summary>
		/// Last modified date and time for the object.
		/// </summary>
		public DateTime DateModified
		{
			get 
			{
				return tData.DateModified;
			}
		}

		/// <summary>
		/// Every property reads and writes this row object, and Load replaces it.
		/// </summary>
		private TData tData = new TData();
		#endregion
		#region Constructors
		/// <summary>
		/// Constructor
		/// </summary>
		public Data()
		{}

		/// <summary>
		/// Constructor 
		/// </summary>
		/// <param name="token">token</param>
		public Data(int token)
			: base(token)
		{ }

		/// <summary>
		/// Constructor 
		/// </summary>
		/// <param name="token">token</param>
		/// <param name="dbm">Database manager</param>
		public Data(int token, DatabaseManager dbm)
			: base(token, dbm)
		{ }

		/// <summary>
		/// Internal constructor 
		/// </summary>
		/// <param name="db">Database object</param>
		/// <param name="tmao">TMobileObject</param>
		internal Data(Database db, TData tmao)
			: base(db, tmao)
		{ }

		/// <summary>
		/// Internal constructor 
		/// </summary>
		/// <param name="db">Database object</param>
		/// <param name="token">token</param>
		internal Data(Database db, int token)
			: base(db, token)
		{ }

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="tGuid">The Global Unique Identifier for this object</param>
		/// <param name="tSequence">The Sequence number for objects that are paired to a single GUID</param>
		public Data(Guid tGuid, int tSequence)
			: base(tGuid, tSequence)
		{ }

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="tGuid">The Global Unique Identifier for this object</param>
		/// <param name="tSequence">The Sequence number for objects that are paired to a single GUID</param>
		public Data(Guid tGuid, int tSequence, DatabaseManager dbm)
			: base(tGuid, tSequence, dbm)
		{ }

		#endregion
		#region methods
		/// <summary>
		/// Textual representation of mobile object.
		/// </summary>
		public override string ToString()
		{
			return string.Format("{0} - {1}/{2}", Token, DataGUID, TSequence);
		}
		#endregion methods
		#region Override Methods
		/// <summary>
		/// Keeps the row object itself, so setting properties here changes the row the query
		/// returned.
		/// </summary>
		internal override void Load(Database db, TMobileAppObject tmao)
		{
			tData = (TData)tmao;
		}

		/// <summary>
		/// If no row matches, the object keeps its current values; if several match, the last one
		/// wins.
		/// </summary>
		internal override void Load(Database db, int token)
		{
			var x = from ttable in db.DataTable
					where ttable.DataPK == token
					select ttable;

			foreach (TData tmao in x)
				Load(db, tmao);
		}

		internal override void Load(Database db, Guid tGuid, int tSequence)
		{
			var x = from ttable in db.DataTable
					where ttable.DataGUID == tGuid &&
					ttable.TSequence == tSequence
					select ttable;
			foreach (TData tmao in x)
				Load(db, tmao);
		}

		/// <summary>
		/// Save
		/// </summary>
		/// <param name="db">db</param>
		/// <returns></returns>
		internal override int Save(Database db)
		{
			// A token of zero or less means a new record; the database generates its key on
			// insert.
			if (Token <= 0)
			{
				// A copy is inserted, and only the generated key is copied back into the held row
				// afterwards.
				TData createTDoc = new TData(tData);
				createTDoc.DateModified = DateTime.Now;
				db.DataTable.InsertOnSubmit(createTDoc);
				db.WS_DRS.SubmitChanges();

				// With this key in place, a second Save updates the row instead of inserting a
				// duplicate.
				tData.DataPK = createTDoc.DataPK;
			}
			else
			{
				TData updateTDoc = null;

				var x = from ttable in db.DataTable
						where ttable.DataPK == Token
						select ttable;
				foreach (TData tmao in x)
					updateTDoc = tmao;

				// A token with no matching row changes nothing, and that token is still returned.
				if (updateTDoc != null)
				{
					updateTDoc.Copy(tData);
					updateTDoc.DateModified = DateTime.Now;
				}
				db.WS_DRS.SubmitChanges();
			}

			return Token;
		}

		/// <summary>
		/// Remove this object from the database.
		/// </summary>
		/// <param name="db">An open database object</param>
		internal override void Remove(Database db)
		{
			db.DataTable.DeleteOnSubmit(tData);
			db.WS_DRS.SubmitChanges();
		}

		internal override IList<MobileAppObject> GetList(Database db)
		{
			IList<MobileAppObject> tMobileAppObjectList = new List<MobileAppObject>();

			var x = from ttable in db.DataTable
					select ttable;

			foreach (TData tmao in x)
				tMobileAppObjectList.Add(new Data(db, tmao));

			return tMobileAppObjectList;
		}

		/// <summary>
		/// Inclusive bound: the row whose key equals sinceToken is included.
		/// </summary>
		internal override IList<MobileAppObject> GetList(Database db, int sinceToken)
		{
			IList<MobileAppObject> tMobileAppObjectList = new List<MobileAppObject>();

			var x = from ttable in db.DataTable
					where ttable.DataPK >= sinceToken
					select ttable;

			foreach (TData tmao in x)
				tMobileAppObjectList.Add(new Data(db, tmao));

			return tMobileAppObjectList;
		}

		/// <summary>
		/// Inclusive on the date, so callers may get the boundary row again on the next call.
		/// </summary>
		internal override IList<MobileAppObject> GetList(Database db, DateTime sinceModifiedDate)
		{
			IList<MobileAppObject> tMobileAppObjectList = new List<MobileAppObject>();

			var x = from ttable in db.DataTable
					where ttable.DateModified >= sinceModifiedDate
					select ttable;

			foreach (TData tmao in x)
				tMobileAppObjectList.Add(new Data(db, tmao));

			return tMobileAppObjectList;
		}

		#endregion
		
	} // Data
} // namespace Valtelix.Mobile.WSMobileAppAPI
