using System;
using System.Collections.Generic;
using System.Linq;

namespace Valtelix.Mobile.WSMobileAppAPI
{
	/// <summary>
	/// metadata of a Data object
	/// </summary>
	public class DataInfo : MobileAppObject
	{
		#region Properties
		/// <summary>
		/// Records of this type travel from the mobile app to the client, not the other way.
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
				return tDataInfo.DataPK;
			}
		}

		/// <summary>
		/// A sequence number is a number given counting up from start to end when a GUID is the primary or unique key for an object.
		/// </summary>
		public int TSequence
		{
			get
			{
				return tDataInfo.TSequence;
			}
			set
			{
				tDataInfo.TSequence = value;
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
				return FromGuid(tDataInfo.DataGUID);
			}
		}
		
		/// <summary>
		/// File extension
		/// </summary>
		public string FileType
		{
			get 
			{ 
				return tDataInfo.FileType; 
			}
		}

		/// <summary>
		/// Title for display
		/// </summary>
		public string Title
		{
			get 
			{ 
				return tDataInfo.Title; 
			}
		}

		/// <summary>
		/// Description
		/// </summary>
		public string Description
		{
			get 
			{ 
				return tDataInfo.Description; 
			}
		}

		/// <summary>
		/// DataType
		/// </summary>
		public EDataType DataType
		{
			get 
			{ 
				return (EDataType)tDataInfo.DataTypeFK;
			}
		}
		

		/// <summary>
		/// Last modified date and time for the object.
		/// </summary>
		public DateTime DateModified
		{
			get 
			{
				return tDataInfo.DateModified; 
			}
		}

		/// <summary>
		/// Every property reads this row object; Load replaces it, so a fresh instance starts with
		/// the row's default values.
		/// </summary>
		private TDataInfo tDataInfo = new TDataInfo();
		#endregion
		#region Constructors
		/// <summary>
		/// Constructor
		/// </summary>
		public DataInfo()
		{}

		/// <summary>
		/// Constructor 
		/// </summary>
		/// <param name="token">token</param>
		public DataInfo(int token)
			: base(token)
		{ }

		/// <summary>
		/// Constructor 
		/// </summary>
		/// <param name="token">token</param>
		/// <param name="dbm">Database manager</param>
		public DataInfo(int token, DatabaseManager dbm)
			: base(token, dbm)
		{ }

		/// <summary>
		/// Internal constructor 
		/// </summary>
		/// <param name="db">Database object</param>
		/// <param name="tmao">TMobileObject</param>
		internal DataInfo(Database db, TDataInfo tmao)
			: base(db, tmao)
		{ }

		/// <summary>
		/// Internal constructor 
		/// </summary>
		/// <param name="db">Database object</param>
		/// <param name="token">token</param>
		internal DataInfo(Database db, int token)
			: base(db, token)
		{ }

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="tGuid">The Global Unique Identifier for this object</param>
		/// <param name="tSequence">The Sequence number for objects that are paired to a single GUID</param>
		public DataInfo(Guid tGuid, int tSequence)
			: base(tGuid, tSequence)
		{ }

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="tGuid">The Global Unique Identifier for this object</param>
		/// <param name="tSequence">The Sequence number for objects that are paired to a single GUID</param>
		public DataInfo(Guid tGuid, int tSequence, DatabaseManager dbm)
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
		/// Keeps the row object itself rather than a copy, so later changes to this instance change
		/// that row.
		/// </summary>
		internal override void Load(Database db, TMobileAppObject tmao)
		{
			tDataInfo = (TDataInfo)tmao;
		}

		/// <summary>
		/// If no row has this key the object stays as it was; if several match, the last one read
		/// wins.
		/// </summary>
		internal override void Load(Database db, int token)
		{
			var x = from ttable in db.DataInfoTable
					where ttable.DataPK == token
					select ttable;

			foreach (TDataInfo tmao in x)
				Load(db, tmao);
		}

		/// <summary>
		/// Matches on both GUID and sequence, since one GUID can carry several records told apart
		/// by sequence.
		/// </summary>
		internal override void Load(Database db, Guid tGuid, int tSequence)
		{
			var x = from ttable in db.DataInfoTable
					where ttable.DataGUID == tGuid &&
					ttable.TSequence == tSequence
					select ttable;
			foreach (TDataInfo tmao in x)
				Load(db, tmao);
		}

		/// <summary>
		/// Save
		/// </summary>
		/// <param name="db">db</param>
		/// <returns></returns>
		internal override int Save(Database db)
		{
			// A token of zero or less means the record has not been stored yet, so a new row is
			// inserted.
			if (Token <= 0) 
			{
			  // Inserts a copy rather than the held row, so the held row is never attached to the
			  // table for insert.
			  TDataInfo createTDoc = new TDataInfo(tDataInfo);
				createTDoc.DateModified = DateTime.Now;
				db.DataInfoTable.InsertOnSubmit(createTDoc);
				db.WS_DRS.SubmitChanges();

				// The key generated by the database is read back into the held row after submit,
				// so the next Save takes the update branch.
				tDataInfo.DataPK = createTDoc.DataPK;
			}
			else
			{
				TDataInfo updateTDoc = null;

				// Looks the row up again by token so the changes are made on the row the current
				// Database tracks.
				var x = from ttable in db.DataInfoTable
						where ttable.DataPK == Token
						select ttable;
				foreach (TDataInfo tmao in x)
					updateTDoc = tmao;

				// If the row no longer exists nothing is changed, but SubmitChanges still runs and
				// the same token is returned.
				if (updateTDoc != null)
				{
					updateTDoc.Copy(tDataInfo);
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
			// The held row must belong to this Database for the delete to work, so load it through
			// the same db first.
			db.DataInfoTable.DeleteOnSubmit(tDataInfo);
			db.WS_DRS.SubmitChanges();
		}

		internal override IList<MobileAppObject> GetList(Database db)
		{
			IList<MobileAppObject> tMobileAppObjectList = new List<MobileAppObject>();
			
			var x = from ttable in db.DataInfoTable
					select ttable;

			foreach (TDataInfo tmao in x)
				tMobileAppObjectList.Add(new DataInfo(db, tmao));

			return tMobileAppObjectList;
		}

		/// <summary>
		/// The bound is inclusive: with sinceToken 5, the row with key 5 is returned again along
		/// with all later ones.
		/// </summary>
		internal override IList<MobileAppObject> GetList(Database db, int sinceToken)
		{
			IList<MobileAppObject> tMobileAppObjectList = new List<MobileAppObject>();

			var x = from ttable in db.DataInfoTable
					where ttable.DataPK >= sinceToken
					select ttable;

			foreach (TDataInfo tmao in x)
				tMobileAppObjectList.Add(new DataInfo(db, tmao));

			return tMobileAppObjectList;
		}

		/// <summary>
		/// Inclusive on the date, so a row changed exactly at sinceModifiedDate is returned again
		/// on the next call.
		/// </summary>
		internal override IList<MobileAppObject> GetList(Database db, DateTime sinceModifiedDate)
		{
			IList<MobileAppObject> tMobileAppObjectList = new List<MobileAppObject>();

			var x = from ttable in db.DataInfoTable
					where ttable.DateModified >= sinceModifiedDate
					select ttable;

			foreach (TDataInfo tmao in x)
				tMobileAppObjectList.Add(new DataInfo(db, tmao));

			return tMobileAppObjectList;
		}
		#endregion
	} // DataInfo 
} // namespace Valtelix.Mobile.WSMobileAppAPI
