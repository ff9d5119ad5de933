using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using Torritix.Tuning.Common.Foundation;
using Torritix.Tuning.Common.Foundation.Utils;

using Torritix.Tuning.SQLSvr.Business.Common;
using Torritix.Tuning.SQLSvr.Domain.Common;
using Torritix.Tuning.SQLSvr.Business.Common.SQLClassification;

namespace Torritix.Tuning.SQLSvr.Domain.FindSQL.Models
{

	#region BaseSQL Model

	[System.Diagnostics.DebuggerDisplay("{this.GetType().Name,nq}: ID={ID}")]
	public class BaseSQL : System.Waf.Foundation.Model, Torritix.Tuning.Common.Foundation.IUniqueID
	{
		private const string C_Prop_DisplayStatDateTimeValue = "DisplayStatDateTimeValue";
		private const string C_Prop_MaxStatDateTimeValue = "MaxStatDateTimeValue";

		/// <summary>
		/// It's must required (for being identity)
		/// </summary>
		public Int32 Index
		{
			get { return FIndex; }
			set { FIndex = value; }
		}
			private Int32 FIndex;

		/// <summary>
		/// Key to identify the teh SQL
		/// </summary>
		public String ID { get; set; }
		/// <summary>
		/// parse down ID (remove leading zero of the value) into display Model.
		/// </summary>
		public virtual String DisplayID
		{
			get { return ParseSQLDisplayID(this.ID); }
		}

		public virtual SQLNameObject SQLNameObj
		{
			get
			{
				// Created on demand so SQLName never sees a null; subclasses override to give it a
				// kind and number.
				if (FSQLNameObj == null)
				{
					FSQLNameObj = new SQLNameObject();
				}
				return FSQLNameObj;
			}
		}
		protected SQLNameObject FSQLNameObj;

		/// <summary>
		/// OBJ_1_10
		/// SQL_1
		/// BATCH_1
		/// CLS_1
		/// </summary>
		public String SQLName
		{
			get { return this.SQLNameObj.ToString(); }
		}

		/// <summary>
		/// Short Statement
		/// </summary>
		public String SQLTextShort
		{
			get { return FSQLTextShort; }
			set
			{
				if (this.FSQLTextShort != value)
				{
					this.FSQLTextShort = value;
					this.RaisePropertyChanged(() => SQLTextShort);
				}
			}
		}
			private String FSQLTextShort;

		/// <summary>
		/// Full Statement
		/// </summary>
		public String SQLText
		{
			get { return FSQLText; }
			set
			{
				if (this.FSQLText != value)
				{
					this.FSQLText = value;
					this.RaisePropertyChanged(() => SQLText);
				}
			}
		}
			private String FSQLText;
		/// <summary>
		/// Key List of the SQL from Analysis data
		/// </summary>
		public Dictionary<String, String> SQLKeyList
		{
			get { return FSQLKeyList; }
			set
			{
				if (FSQLKeyList != value)
				{
					FSQLKeyList = value;
					this.RaisePropertyChanged(() => SQLKeyList);
				}
			}
		}
			private Dictionary<String, String> FSQLKeyList = null;
		/// <summary>
		/// The Information of SQL
		/// </summary>
		public Dictionary<String, String> SQLInfoList
		{
			get { return FSQLInfoList; }
			set
			{
				if (FSQLInfoList != value)
				{
					FSQLInfoList = value;
					this.RaisePropertyChanged(() => SQLInfoList);
				}
			}
		}
			private Dictionary<String, String> FSQLInfoList;
		/// <summary>
		/// Actual Stat List of SQL data
		/// </summary>
		public Dictionary<String, StatInfo> SQLActaulStatList
		{
			get { return FSQLActaulStatList; }
			set
			{
				if (FSQLActaulStatList != value)
				{
					FSQLActaulStatList = value;
					this.RaisePropertyChanged(() => SQLActaulStatList);
				}
			}
		}
			private Dictionary<String, StatInfo> FSQLActaulStatList = null;
		/// <summary>
		/// The Stat of SQL in specific Host Machine.
		/// </summary>
		public Dictionary<String, StatInfo> SQLActaulStatInHostList
		{
			get { return FSQLActaulStatInHostList; }
			set
			{
				if (FSQLActaulStatInHostList != value)
				{
					FSQLActaulStatInHostList = value;
					this.RaisePropertyChanged(() => SQLActaulStatInHostList);
				}
			}
		}
			private Dictionary<String, StatInfo> FSQLActaulStatInHostList = null;

		/// <summary>
		/// Get the Display stat related back value (Dimension 1. most important)
		/// </summary>
		public Double DisplayStatValue
		{
			get { return FDisplayStatValue; }
			set { this.FDisplayStatValue = value; }
		}
			private Double FDisplayStatValue;
		/// <summary>
		/// Support Display Corresponding DateTime stat increment value
		/// </summary>
		public DateTime DisplayStatDateTimeValue
		{
			get { return FDisplayStatDateTimeValue; }
			set
			{
				if (FDisplayStatDateTimeValue != value)
				{
					FDisplayStatDateTimeValue = value;
					this.RaisePropertyChanged(C_Prop_DisplayStatDateTimeValue);
				}
			}
		}
			private DateTime FDisplayStatDateTimeValue;
		/// <summary>
		/// Get the Max Stat Counter value during the whole monitoring period
		/// </summary>
		public Double MaxStatValue
		{
			get { return FMaxStatValue; }
			set { this.FMaxStatValue = value; }
		}
			private Double FMaxStatValue;
		/// <summary>
		/// Support Display Corresponding DateTime of Max Stat Counter value
		/// </summary>
		public DateTime MaxStatDateTimeValue
		{
			get { return FMaxStatDateTimeValue; }
			set
			{
				if (FMaxStatDateTimeValue != value)
				{
					FMaxStatDateTimeValue = value;
					this.RaisePropertyChanged(C_Prop_MaxStatDateTimeValue);
				}
			}
		}
			private DateTime FMaxStatDateTimeValue;
		/// <summary>
		/// The mostly comparing stat counter (slice or total value)
		/// </summary>
		public List<Double> CompareDisplayValueList
		{
			get { return FCompareDisplayValueList; }
			set { this.FCompareDisplayValueList = value; }
		}
			private List<Double> FCompareDisplayValueList;
		/// <summary>
		/// Session Level Comparing.
		/// </summary>
		public Double CompareDisplayStatValueOne
		{
			get
			{
				Int32 Index = 0;
				// Missing list or a shorter list yields 0 rather than an exception; index 0 is the
				// session-level value.
				if (CompareDisplayValueList.HasElement() && CompareDisplayValueList.Count > Index)
				{
					return CompareDisplayValueList[Index];
				}
				return 0f;
			}
		}
		/// <summary>
		/// Workload Level Comparing.
		/// </summary>
		public Double CompareDisplayStatValueTwo
		{
			get
			{
				Int32 Index = 1;
				// Index 1 is the workload-level value; 0 when the list has fewer than two items.
				if (CompareDisplayValueList.HasElement() && CompareDisplayValueList.Count > Index)
				{
					return CompareDisplayValueList[Index];
				}
				return 0f;
			}
		}
		/// <summary>
		/// today SQL Executed/today sql Consumed
		/// </summary>
		public Double CompareDisplayStatValueThree
		{
			get
			{
				Int32 Index = 2;
				// Index 2 is the third comparison value; 0 when the list has fewer than three
				// items.
				if (CompareDisplayValueList.HasElement() && CompareDisplayValueList.Count > Index)
				{
					return CompareDisplayValueList[Index];
				}
				return 0f;
			}
		}

		/// <summary>
		/// Top N used
		/// </summary>
		public Int32 TopN
		{
			get { return FTopN; }
			set { this.FTopN = value; }
		}
			private Int32 FTopN;

		/// <summary>
		/// Top N consumed stat list (percentage sum)
		/// </summary>
		public List<StatInfo> TopNConsumedStatList
		{
			get { return FTopNConsumedStatList; }
			set { this.FTopNConsumedStatList = value; }
		}
			private List<StatInfo> FTopNConsumedStatList = null;

		/// <summary>
		/// Display the detailed stat list stat infor (by the user selected)
		/// </summary>
		public List<StatInfo> DisplayStatList
		{
			get { return FDisplayStatList; }
			set { this.FDisplayStatList = value; }
		}
			private List<StatInfo> FDisplayStatList;

		/// <summary>
		/// Default construction is used for Duplication
		/// </summary>
		public BaseSQL()
		{
			this.DefineDefaultValue();
		}
		/// <summary>
		/// Refactory support. It defines the default values of current SQL Stat.
		/// </summary>
		protected virtual void DefineDefaultValue()
		{
			this.ID = String.Empty;
			this.SQLTextShort = String.Empty;
			// Full text starts null while the short text starts empty.
			this.SQLText = null;

			this.SQLKeyList = null;
			this.SQLInfoList = null;
			this.SQLActaulStatList = null;
			this.SQLActaulStatInHostList = null;

			this.TopN = 0;
			this.TopNConsumedStatList = null;
			this.DisplayStatList = null;

			this.DisplayStatDateTimeValue = DateTime.MinValue;
		}
		/// <summary>
		/// It's used to Small datq Transfer object
		/// </summary>
		/// <param name="aID"></param>
		public BaseSQL(String aID)
		{
			this.ID = aID;
		}

		/// <summary>
		/// Identity is by ID only, so two models from different data sources with the same ID
		/// compare equal; IndexOf in the Merge methods relies on this.
		/// </summary>
		public override bool Equals(Object obj)
		{
			BaseSQL Model = obj as BaseSQL;
			return Model != null && this.ID == Model.ID;
		}

		/// <summary>
		/// Hashes the ID, as Equals compares it, so equal models hash alike.
		/// </summary>
		public override Int32 GetHashCode()
		{
			return this.ID == null ? 0 : this.ID.GetHashCode();
		}

		/// <summary>
		/// Support merge the detailed information from diffrent AWR levels
		/// </summary>
		/// <param name="aSQL"></param>
		public virtual void Update(BaseSQL aSQL)
		{
			if (false == String.IsNullOrWhiteSpace(aSQL.SQLTextShort))
			{
				this.SQLTextShort = aSQL.SQLTextShort;
			}
			if (false == String.IsNullOrWhiteSpace(aSQL.SQLText))
			{
				this.SQLText = aSQL.SQLText;
			}
			// SQLKeyList append from different data source
			if (aSQL.SQLKeyList.HasElement())
			{
				if (SQLKeyList == null)
					this.SQLKeyList = aSQL.SQLKeyList;
				else
					Utils.FindSQLUtil.MergeStatInfoDictionary(this.SQLKeyList, aSQL.SQLKeyList);
			}
			// SQLInfoList append from different data source
			if (aSQL.SQLInfoList.HasElement())
			{
				if (SQLInfoList == null)
					this.SQLInfoList = aSQL.SQLInfoList;
				else
					Utils.FindSQLUtil.MergeStatInfoDictionary(this.SQLInfoList, aSQL.SQLInfoList);
			}
			// SQLActaulStatList append from different data source
			if (aSQL.SQLActaulStatList.HasElement())
			{
				if (SQLActaulStatList == null)
					this.SQLActaulStatList = aSQL.SQLActaulStatList;
				else
					Utils.FindSQLUtil.MergeStatInfoDictionary(this.SQLActaulStatList, aSQL.SQLActaulStatList);
			}
			// SQLActaulStatInHostList append from different data source
			if (aSQL.SQLActaulStatInHostList.HasElement())
			{
				if (SQLActaulStatInHostList == null)
					this.SQLActaulStatInHostList = aSQL.SQLActaulStatInHostList;
				else
					Utils.FindSQLUtil.MergeStatInfoDictionary(this.SQLActaulStatInHostList, aSQL.SQLActaulStatInHostList);
			}
		}

		/// <summary>
		/// This method used to parser down the index
		/// </summary>
		/// <param name="aID"></param>
		/// <returns></returns>
		public static String ParseSQLDisplayID(String aID)
		{
			String Value = "";
			Int32 id = 0;
			// Non-numeric, null or empty IDs give an empty string; numeric IDs are shown
			// one-based, e.g. "007" parses to 7 and displays as "8", which also drops leading
			// zeros.
			if (Int32.TryParse(aID, out id))
			{
				Value = (id + 1).ToString();
			}
			return Value;
		}
		/// <summary>
		/// Get the property value by the property name
		/// support the general process
		/// </summary>
		/// <param name="propertyName"></param>
		/// <returns></returns>
		public IDictionary GetListSourceFiledValue(String propertyName)
		{
			// Throws when no property has that name; returns null when the property is not a
			// dictionary.
			return this.GetType().GetProperty(propertyName).GetValue(this, null) as IDictionary;
		}
	}

	/// <summary>
	/// Dummy SQL Model support
	/// </summary>
	public class DummySQL : BaseSQL
	{
		public override string DisplayID
		{
			get
			{
				return this.ID;
			}
		}

		public DummySQL()
			: base()
		{
		}
	}

	public class BaseSQLs : Torritix.Tuning.Common.Foundation.Collections.ObservableRangeCollection<BaseSQL>
	{
	}

	#endregion BaseSQL Model

	#region Workload SQL Model

	/// <summary>
	/// The SQL Mod
	/// </summary>
	[System.Diagnostics.DebuggerDisplay("{this.GetType().Name,nq}: ID={ID}")]
	public class WorkloadSQL : BaseSQL
	{
		private const string C_Prop_RefObjectName = "RefObjectName";
		private const string C_Prop_ClassificationType = "ClassificationType";

		/// <summary>
		/// Convert SQL display name
		/// </summary>
		public override SQLNameObject SQLNameObj
		{
			get
			{
				if (FSQLNameObj == null)
				{
					// Cached on first read, so an ID set after that is not reflected in the
					// display name.
					FSQLNameObj = new SQLNameObject("SQL", BaseSQL.ParseSQLDisplayID(this.ID));
				}
				return FSQLNameObj;
			}
		}

		/// <summary>
		/// Display SQLStatementType
		/// </summary>
		public TSQLStatementType SQLType
		{
			get { return FSQLType; }
			set { this.FSQLType = value; }
		}
			private TSQLStatementType FSQLType;

		/// <summary>
		/// Classification Type.
		/// </summary>
		public TClassificationType ClassificationType
		{
			get { return FClassificationType; }
			set
			{
				if (FClassificationType != value)
				{
					FClassificationType = value;
					this.RaisePropertyChanged(C_Prop_ClassificationType);
				}
			}
		}
			private TClassificationType FClassificationType;

		/// <summary>
		/// Only for SQL UI Service
		/// </summary>
		public Torritix.Tuning.SQLSvr.Domain.Common.Classification Classification
		{
			get;
			set;
		}

		/// <summary>
		/// Indicate SQL is included in a Batch.
		/// </summary>
		public Boolean IsSQLInBatch
		{
			get
			{
				return String.IsNullOrEmpty(this.RefBatchID) == false;
			}
		}

		/// <summary>
		/// Indicate SQL is included in an object.
		/// </summary>
		public Boolean IsSQLInObject
		{
			get
			{
				return String.IsNullOrEmpty(this.RefObjectID) == false;
			}
		}

		/// <summary>
		/// Parent Database name
		/// </summary>
		public String RefDBName
		{
			get { return FRefDBName; }
			set { this.FRefDBName = value; }
		}
			private String FRefDBName;
		/// <summary>
		/// Parent Object name. SP, Procedure.
		/// </summary>
		public String RefObjectName
		{
			get { return FRefObjectName; }
			set
			{
				if (this.FRefObjectName != value)
				{
					this.FRefObjectName = value;
					this.RaisePropertyChanged(C_Prop_RefObjectName);
				}
			}
		}
			private String FRefObjectName;
		/// <summary>
		/// Parent Object type (SP/Procedures)
		/// </summary>
		public String RefObjectType
		{
			get { return FRefObjectType; }
			set { this.FRefObjectType = value; }
		}
			private String FRefObjectType;
		/// <summary>
		/// Parent Batch SQL Short Text.
		/// </summary>
		public String RefBatchSQLTextShort
		{
			get { return FRefBatchSQLTextShort; }
			set { this.FRefBatchSQLTextShort = value; }
		}
			private String FRefBatchSQLTextShort;
		/// <summary>
		/// Parent Batch SQL Text
		/// </summary>
		public String RefBatchSQLText
		{
			get { return FRefBatchSQLText; }
			set { this.FRefBatchSQLText = value; }
		}
			private String FRefBatchSQLText;
		/// <summary>
		/// The whole sql text of current SQL inside the RefObj's SQLText value
		/// </summary>
		public String RefDBObjectSQLText
		{
			get { return FRefDBObjectSQLText; }
			set { this.FRefDBObjectSQLText = value; }
		}
			private String FRefDBObjectSQLText;
		/// <summary>
		/// Parsed Explain Plan Text
		/// </summary>
		public String ParsedExplainPlan
		{
			get { return FParsedExplainPlan; }
			set { this.FParsedExplainPlan = value; }
		}
			private String FParsedExplainPlan;
		/// <summary>
		/// Actual SHOW PLAN text (Parsed from XMLPlan).
		/// </summary>
		public String ActualExplainPlan
		{
			get { return FActualExplainPlan; }
			set { this.FActualExplainPlan = value; }
		}
			private String FActualExplainPlan;
		/// <summary>
		/// XML Plan From SQLServer (Raw Plan from Server)
		/// </summary>
		public String XMLPlan
		{
			get { return FXMLPlan; }
			set { this.FXMLPlan = value; }
		}
			private String FXMLPlan;

		/// <summary>
		/// Parent batch/object ID.
		/// </summary>
		public String RefObjectID
		{
			get { return FRefObjectID; }
			set
			{
				if (FRefObjectID != value)
				{
					this.FRefObjectID = value;
					// A blank ID leaves the previous display name in place, so clearing
					// RefObjectID does not clear RefObjectDisplayName.
					if (!String.IsNullOrWhiteSpace(FRefObjectID))
					{
						if (this.FRefObjectDisplayName == null)
						{
							this.FRefObjectDisplayName = new SQLNameObject("Object", BaseSQL.ParseSQLDisplayID(this.FRefObjectID));
						}
						else
						{
							// A non-numeric ID gives an empty ParseSQLDisplayID, and no id, as on
							// the first assignment.
							Int32 displayID;
							this.FRefObjectDisplayName.DisplayID = Int32.TryParse(BaseSQL.ParseSQLDisplayID(this.FRefObjectID), out displayID) ? displayID : SQLNameObject.C_Detaul_DisplayID;
						}
						this.RaisePropertyChanged(() => RefObjectDisplayName);
					}
				}
			}
		}
			private String FRefObjectID;
		/// <summary>
		/// Parent batch/object ID.
		/// </summary>
		public String RefBatchID
		{
			get { return FRefBatchID; }
			set
			{
				if (FRefBatchID != value)
				{
					this.FRefBatchID = value;
					// A blank ID keeps the old RefBatchDisplayName; only a non-blank ID updates it
					// and raises the change.
					if (!String.IsNullOrWhiteSpace(FRefBatchID))
					{
						if (this.FRefBatchDisplayName == null)
						{
							this.FRefBatchDisplayName = new SQLNameObject("Batch", BaseSQL.ParseSQLDisplayID(this.FRefBatchID));
						}
						else
						{
							// A non-numeric batch ID gives no id, as on the first assignment.
							Int32 displayID;
							this.FRefBatchDisplayName.DisplayID = Int32.TryParse(BaseSQL.ParseSQLDisplayID(this.FRefBatchID), out displayID) ? displayID : SQLNameObject.C_Detaul_DisplayID;
						}
						this.RaisePropertyChanged(() => RefBatchDisplayName);
					}
				}
			}
		}
			private String FRefBatchID;
		/// <summary>
		/// Display Name of Ref Object
		/// </summary>
		public SQLNameObject RefObjectDisplayName
		{
			get { return FRefObjectDisplayName; }
		}
			private SQLNameObject FRefObjectDisplayName;
		/// <summary>
		/// Display Name of Ref Batch
		/// </summary>
		public SQLNameObject RefBatchDisplayName
		{
			get { return FRefBatchDisplayName; }
		}
			private SQLNameObject FRefBatchDisplayName;

		/// <summary>
		/// Default constructor (Indicate object should be cloned)
		/// </summary>
		public WorkloadSQL()
			: base()
		{
		}
		/// <summary>
		/// Support specifying the ID for new object from short hand behaviour
		/// </summary>
		/// <param name="aID"></param>
		public WorkloadSQL(String aID)
			: base(aID)
		{
		}

		/// <summary>
		/// Refactory. To Define Default Value
		/// </summary>
		protected override void DefineDefaultValue()
		{
			base.DefineDefaultValue();

			this.FSQLType = TSQLStatementType.typeUnknown;
			this.FRefDBName = String.Empty;
			this.FRefObjectName = String.Empty;
			this.FRefObjectType = String.Empty;
			this.FRefBatchSQLTextShort = String.Empty;
			this.FParsedExplainPlan = String.Empty;
			this.FActualExplainPlan = String.Empty;
			this.FXMLPlan = String.Empty;

			this.FRefObjectID = String.Empty;
			this.FRefBatchID = String.Empty;

			this.Classification = null;
		}

		/// <summary>
		/// Support merge the detailed information from diffrent AWR levels
		/// </summary>
		/// <param name="aSQL"></param>
		public override void Update(BaseSQL aSQL)
		{
			base.Update(aSQL);

			if (aSQL is WorkloadSQL)
			{
				WorkloadSQL SQL = ((WorkloadSQL)aSQL);

				if (!String.IsNullOrWhiteSpace(SQL.RefBatchID))
				{
					this.RefBatchID = SQL.RefBatchID;
				}
				if (!String.IsNullOrWhiteSpace(SQL.RefObjectID))
				{
					this.RefObjectID = SQL.RefObjectID;
				}
				if (!String.IsNullOrWhiteSpace(SQL.RefBatchSQLTextShort))
				{
					this.RefBatchSQLTextShort = SQL.RefBatchSQLTextShort;
				}

				// here are SP/Procedure
				if (!String.IsNullOrWhiteSpace(SQL.RefObjectName))
				{
					this.RefObjectName = SQL.RefObjectName;
				}
				// here are SP/Procedure
				if (!String.IsNullOrWhiteSpace(SQL.RefObjectType))
				{
					this.RefObjectType = SQL.RefObjectType;
				}
				if (!String.IsNullOrWhiteSpace(SQL.RefDBName))
				{
					this.RefDBName = SQL.RefDBName;
				}

				if (!String.IsNullOrWhiteSpace(SQL.ParsedExplainPlan))
				{
					this.ParsedExplainPlan = SQL.ParsedExplainPlan;
				}

				if (!String.IsNullOrWhiteSpace(SQL.ActualExplainPlan))
				{
					this.ActualExplainPlan = SQL.ActualExplainPlan;
				}
				if (!String.IsNullOrWhiteSpace(SQL.XMLPlan))
				{
					this.XMLPlan = SQL.XMLPlan;
				}

				if (SQL.Classification != null)
				{
					this.Classification = SQL.Classification;
				}
				// typeNone means the source had no classification, so it does not overwrite a
				// known one.
				if (SQL.ClassificationType != TClassificationType.typeNone)
				{
					this.ClassificationType = SQL.ClassificationType;
				}

			}
		}

		/// <summary>
		/// Unlike the base check, an object of another BaseSQL type with the same ID is never equal
		/// here.
		/// </summary>
		public override Boolean Equals(Object obj)
		{
			if (obj is WorkloadSQL)
			{
				WorkloadSQL oSQL = obj as WorkloadSQL;
				return oSQL.ID == this.ID;
			}
			return false;
		}
	}

	public class WorkloadSQLs : Torritix.Tuning.Common.Foundation.Collections.ObservableRangeCollection<WorkloadSQL>
	{
		/// <summary>
		/// Items equal by ID are merged into the existing entry; new IDs are appended in incoming
		/// order. A null argument is treated as nothing to merge only if HasElement accepts null.
		/// </summary>
		public void Merge(WorkloadSQLs aInComeSQLs)
		{
			if (aInComeSQLs.HasElement())
			{
				// clone if current is empty
				if (base.Count == 0)
				{
					// When empty, the incoming items are added as they are, without merging
					// duplicates among them.
					this.AddRange(aInComeSQLs);
					return;
				}

				Int32 index = 0;
				// append if the item doesn't exists yet
				foreach (WorkloadSQL item in aInComeSQLs)
				{
					index = this.IndexOf(item);
					if (index == -1)
					{
						this.Add(item);
					}
					else
					{
						// merge the detailed information
						this[index].Update(item);
					}
				}
			}
		}
	}
	#endregion Workload SQL Model

	#region Batch SQL Model

	/// <summary>
	/// The Batch SQL Model
	/// </summary>
	[System.Diagnostics.DebuggerDisplay("{this.GetType().Name,nq}: ID={ID}")]
	public class BatchSQL : BaseSQL
	{
		private const string C_Prop_ClassificationType = "ClassificationType";

		/// <summary>
		/// Convert SQL display name
		/// </summary>
		public override SQLNameObject SQLNameObj
		{
			get
			{
				if (FSQLNameObj == null)
				{
					// Cached on first read; setting ID afterwards leaves the old batch number in
					// the name.
					FSQLNameObj = new SQLNameObject("Batch", BaseSQL.ParseSQLDisplayID(this.ID));
				}
				return FSQLNameObj;
			}
		}

		/// <summary>
		/// Expand Button display or not.
		/// </summary>
		public Boolean IsExpandButtonVisible
		{
			get { return FIsExpandButtonVisible; }
			set
			{
				if (FIsExpandButtonVisible != value)
				{
					FIsExpandButtonVisible = value;
					this.RaisePropertyChanged(() => IsExpandButtonVisible);
				}
			}
		}
			private Boolean FIsExpandButtonVisible = true;

		/// <summary>
		/// Support loaded SQLs when drill down.
		/// </summary>
		public ObservableCollection<WorkloadSQL> SQLsList
		{
			get { return FSQLsList; }
			set
			{
				if (FSQLsList != value)
				{
					FSQLsList = value;
					this.RaisePropertyChanged(() => SQLsList);
				}
			}
		}
			private ObservableCollection<WorkloadSQL> FSQLsList = null;

		/// <summary>
		/// Display the #Classification Counter# of batch
		/// </summary>
		public ClassificationTypeCounter ClassificationType
		{
			get { return FClassificationType; }
			set
			{
				if (FClassificationType != value)
				{
					FClassificationType = value;
					this.RaisePropertyChanged(C_Prop_ClassificationType);
				}
			}
		}
			private ClassificationTypeCounter FClassificationType;

		public Boolean IsSQLListLoaded { get; set; }

		/// <summary>
		/// Default constructor
		/// </summary>
		public BatchSQL()
			: base()
		{
		}
		/// <summary>
		/// Support specifying the ID for new object from short hand behaviour
		/// </summary>
		/// <param name="aID"></param>
		public BatchSQL(String aID)
			: base(aID)
		{
		}

		/// <summary>
		/// Refactory. To Define Default Value
		/// </summary>
		protected override void DefineDefaultValue()
		{
			base.DefineDefaultValue();

			this.FSQLsList = null;
		}

		/// <summary>
		/// Support merge the detailed information from diffrent AWR levels
		/// </summary>
		/// <param name="aSQL"></param>
		public override void Update(BaseSQL aSQL)
		{
			base.Update(aSQL);

			if (aSQL is BatchSQL)
			{
				BatchSQL Batch = ((BatchSQL)aSQL);

				// append if the item doesn't exists yet
				if (Batch.SQLsList.HasElement())
				{
					if (this.SQLsList != null)
					{
						Int32 index = 0;
						foreach (WorkloadSQL item in Batch.SQLsList)
						{
							index = this.SQLsList.IndexOf(item);
							if (index >= 0)
							{
								// merge the detailed information
								this.SQLsList[index].Update(item);
							}
							else
							{
								this.SQLsList.Add(item);
							}
						}
					}
					else
					{
						this.SQLsList = Batch.SQLsList;
					}
				}

				// Related Objcet Counter (caculated at serialize level.)
				if (Batch.ClassificationType != null && Batch.ClassificationType.IsEmptyCounter == false)
				{
					this.ClassificationType = Batch.ClassificationType;
				}
			}
		}
	}

	public class BatchSQLs : Torritix.Tuning.Common.Foundation.Collections.ObservableRangeCollection<BatchSQL>
	{
		public void Merge(BatchSQLs aInComeBatches)
		{
			if (aInComeBatches.HasElement())
			{
				// clone if current is empty
				if (base.Count == 0)
				{
					this.AddRange(aInComeBatches);
					return;
				}

				Int32 index = 0;
				// append if the item doesn't exists yet
				foreach (BatchSQL item in aInComeBatches)
				{
					index = this.IndexOf(item);
					if (index == -1)
					{
						this.Add(item);
					}
					else
					{
						// merge the detailed information
						this[index].Update(item);
					}
				}
			}
		}
	}
	#endregion Batch SQL Model

	#region DB Object Model
	/// <summary>
	/// The DB Object Model.
	/// </summary>
	[System.Diagnostics.DebuggerDisplay("{this.GetType().Name,nq}: ID={ID}")]
	public class DBObject : BatchSQL
	{
		/// <summary>
		/// Convert SQL display name
		/// </summary>
		public override SQLNameObject SQLNameObj
		{
			get
			{
				// The name object is kept only once Name is non-empty; until then an empty one
				// is given, so SQLName never sees a null. A Name change rebuilds it.
				if (FSQLNameObj == null
					&& String.IsNullOrEmpty(this.Name) == false)
				{
					FSQLNameObj = new SQLNameObject(Name);
				}
				return FSQLNameObj ?? new SQLNameObject();
			}
		}

		/// <summary>
		/// Database containing this object
		/// </summary>
		public String Database
		{
			get { return FDatabase; }
			set { this.FDatabase = value; }
		}
			private String FDatabase;

		/// <summary>
		/// Schema name owning the object.
		/// </summary>
		public String Schema
		{
			get { return FSchema; }
			set { this.FSchema = value; }
		}
			private String FSchema;

		/// <summary>
		/// objects name.
		/// object types: SP/Triggers
		/// </summary>
		public String Name
		{
			get { return FName; }
			set
			{
				if (this.FName != value)
				{
					this.FName = value;
					this.RaisePropertyChanged(() => Name);
					// Drops the cached name object, and tells bindings to re-read SQLNameObj.
					this.FSQLNameObj = null;
					this.RaisePropertyChanged("SQLNameObj");
				}
			}
		}
			private String FName;
		/// <summary>
		/// Object DB Type (SP/Triggers...)
		/// </summary>
		public String DBType
		{
			get { return FDBType; }
			set { this.FDBType = value; }
		}
			private String FDBType;
		/// <summary>
		/// for display purpose
		/// DatabaseName + SchemaName + ObjectName (SchemaName + ObjectName) Onjectname
		/// </summary>
		public String DisplayObjectName
		{
			get
			{
				return ConstructObjectName(this.FDatabase, this.FSchema, this.FName);
			}
		}

		/// <summary>
		/// Default constructor
		/// </summary>
		public DBObject()
			: base()
		{
		}
		/// <summary>
		/// Support specifying the ID for new object from short hand behaviour
		/// </summary>
		/// <param name="aID"></param>
		public DBObject(String aID)
			: base(aID)
		{
		}

		/// <summary>
		/// Refactory. To Define Default Value
		/// </summary>
		protected override void DefineDefaultValue()
		{
			base.DefineDefaultValue();

			this.FDatabase = String.Empty;
			this.FSchema = String.Empty;
			this.FName = String.Empty;
			this.FDBType = String.Empty;
		}

		/// <summary>
		/// Support merge the detailed information from diffrent AWR levels
		/// </summary>
		/// <param name="aSQL"></param>
		public override void Update(BaseSQL aSQL)
		{
			base.Update(aSQL);

			if (aSQL is DBObject)
			{
				DBObject DBoject = ((DBObject)aSQL);

				if (!String.IsNullOrWhiteSpace(DBoject.Database))
				{
					this.Database = DBoject.Database;
				}
				if (!String.IsNullOrWhiteSpace(DBoject.Schema))
				{
					this.Schema = DBoject.Schema;
				}
				if (!String.IsNullOrWhiteSpace(DBoject.Name))
				{
					this.Name = DBoject.Name;
				}
				if (!String.IsNullOrWhiteSpace(DBoject.DBType))
				{
					this.DBType = DBoject.DBType;
				}
				// Related Objcet Counter (caculated at serialize level.)
				if (DBoject.ClassificationType != null && DBoject.ClassificationType.IsEmptyCounter == false)
				{
					this.ClassificationType = DBoject.ClassificationType;
				}
			}
		}

		/// <summary>
		/// Database is used only together with a schema: "db","dbo","p" gives "db.dbo.p",
		/// "","dbo","p" gives "dbo.p", and "db","","p" gives just "p".
		/// </summary>
		public static String ConstructObjectName(string aDatabase, string aSchema, string aName)
		{
			if (!String.IsNullOrEmpty(aDatabase)
				&& !String.IsNullOrEmpty(aSchema))
			{
				return String.Format("{0}.{1}.{2}", aDatabase, aSchema, aName);
			}
			else if (!String.IsNullOrEmpty(aSchema))
			{
				return String.Format("{0}.{1}", aSchema, aName);
			}
			return aName;
		}
	}

	public class DBObjects : Torritix.Tuning.Common.Foundation.Collections.ObservableRangeCollection<DBObject>
	{
		public void Merge(DBObjects aInComeObjects)
		{
			if (aInComeObjects.HasElement())
			{
				// clone if current is empty
				if (base.Count == 0)
				{
					this.AddRange(aInComeObjects);
					return;
				}

				Int32 index = 0;
				// append if the item doesn't exists yet
				foreach (DBObject item in aInComeObjects)
				{
					index = this.IndexOf(item);
					if (index == -1)
					{
						this.Add(item);
					}
					else
					{
						// merge the detailed information
						this[index].Update(item);
					}
				}
			}
		}
	}
	#endregion DB Object Model

	#region Classification Type Summary Model

	public class ClassificationSummary : System.Waf.Foundation.Model
	{
		public Boolean IsSelected
		{
			get { return FIsSelected; }
			set
			{
				if (FIsSelected != value)
				{
					FIsSelected = value;
					this.RaisePropertyChanged(() => IsSelected);
				}
			}
		}
			private Boolean FIsSelected;

		/// <summary>
		/// For what type of Classification should be loaded
		/// </summary>
		public TClassificationType ClassificationType
		{
			get
			{
				return FClassificationType;
			}
			set
			{
				if (FClassificationType != value)
				{
					FClassificationType = value;
					this.RaisePropertyChanged(() => ClassificationType);
				}
			}
		}
			private TClassificationType FClassificationType;

		/// <summary>
		/// What SQLs are related
		/// </summary>
		public WorkloadSQLs RefSQLList
		{
			get { return FRefSQLList; }
			set { this.FRefSQLList = value; }
		}
			private WorkloadSQLs FRefSQLList;

		/// <summary>
		/// Merge use
		/// </summary>
		/// <param name="item"></param>
		public void Merge(ClassificationSummary item)
		{
			if (item != null)
			{
				if (item.ClassificationType != TClassificationType.typeNone)
				{
					this.ClassificationType = item.ClassificationType;
				}
				// Selection is always copied from the incoming item, unlike the type which is kept
				// when the incoming one is typeNone.
				this.IsSelected = item.IsSelected;
				if (item.RefSQLList != null)
				{
					if (this.RefSQLList == null)
						this.RefSQLList = item.RefSQLList;
					else
						this.RefSQLList.Merge(item.RefSQLList);
				}
			}
		}

		/// <summary>
		/// Summaries are matched by classification type alone, and hash by it too.
		/// </summary>
		public override bool Equals(Object obj)
		{
			return obj is ClassificationSummary && ((ClassificationSummary)obj).ClassificationType == this.ClassificationType;
		}

		public override Int32 GetHashCode()
		{
			return this.ClassificationType.GetHashCode();
		}
	}
	#endregion Classification Type Summary Model

	#region Rule Summary Model

	public class RuleSummary : System.Waf.Foundation.Model
	{
		public Boolean IsSelected
		{
			get { return FIsSelected; }
			set
			{
				if (FIsSelected != value)
				{
					FIsSelected = value;
					this.RaisePropertyChanged(() => IsSelected);
				}
			}
		}
			private Boolean FIsSelected;

		/// <summary>
		/// For what type of RuleID
		/// </summary>
		public String RuleID
		{
			get { return FRuleID; }
			set { this.FRuleID = value; }
		}
			private String FRuleID;

		/// <summary>
		/// why and how the rule is defined
		/// </summary>
		public String RuleDifinition
		{
			get { return FRuleDifinition; }
			set
			{
				if (FRuleDifinition != value)
				{
					FRuleDifinition = value;

					// Each change parses the definition as a rule list wrapped in a SQL Server
					// rules root; only the first rule is kept, and if none parse the previous rule
					// object stays.
					TSCRulesManager manager = new TSCRulesManager();
					manager.LoadFromXml("<SQLClassificationRules DBType=\"SQLServer\">" + FRuleDifinition + "</SQLClassificationRules>");
					if (manager.Rules.Count > 0)
					{
						FSQLClassificationRule = manager.Rules[0];
					}
				}
			}
		}
			private String FRuleDifinition;
			private TSCRule FSQLClassificationRule;
		/// <summary>
		/// Transfered SQLClassification Rule Object
		/// </summary>
		public TSCRule SQLClassificationRule
		{
			get { return FSQLClassificationRule; }
		}

		/// <summary>
		/// For what type of RuleID is included.
		/// </summary>
		public Int32 SQLCount
		{
			get { return FSQLCount; }
			set
			{
				if (FSQLCount != value)
				{
					FSQLCount = value;
					this.RaisePropertyChanged(() => SQLCount);
				}
			}
		}
			/// <summary>
			/// -1 marks the count as not yet known, which Merge uses to keep the existing value.
			/// </summary>
			private Int32 FSQLCount = -1;

		/// <summary>
		/// What SQLs are related
		/// </summary>
		public WorkloadSQLs RefSQLList
		{
			get { return FRefSQLList; }
			set { this.FRefSQLList = value; }
		}
			private WorkloadSQLs FRefSQLList;

		/// <summary>
		/// Merge use
		/// </summary>
		/// <param name="item"></param>
		public void Merge(RuleSummary item)
		{
			if (item != null)
			{
				if (item.RuleID != null)
				{
					this.RuleID = item.RuleID;
				}
				if (item.RuleDifinition != null)
				{
					this.RuleDifinition = item.RuleDifinition;
				}
				// Only a known count overwrites ours, so a zero count from a source does replace
				// it.
				if (item.SQLCount != -1)
				{
					this.SQLCount = item.SQLCount;
				}
				this.IsSelected = item.IsSelected;
				if (item.RefSQLList != null)
				{
					if (this.RefSQLList == null)
						this.RefSQLList = item.RefSQLList;
					else
						this.RefSQLList.Merge(item.RefSQLList);
				}
			}
		}

		/// <summary>
		/// Summaries are matched by rule ID alone, with null IDs equal to each other, and hash by it.
		/// </summary>
		public override bool Equals(Object obj)
		{
			return obj is RuleSummary && ((RuleSummary)obj).RuleID == this.RuleID;
		}

		public override Int32 GetHashCode()
		{
			return this.RuleID == null ? 0 : this.RuleID.GetHashCode();
		}
	}
	#endregion Rule Summary Model

}
