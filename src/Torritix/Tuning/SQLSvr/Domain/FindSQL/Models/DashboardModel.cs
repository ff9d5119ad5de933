/*
 * Holds the bindable state of the FindSQL dashboard and turns engine error XML into an exception.
 * DashboardGroupModel and DashboardRowModel form a two-level tree: a group, identified by a
 * DashboardGroupType, holds an observable list of rows, and each row has an untyped RowKey. Both
 * levels carry an IsExpanded flag that raises change notification, and both can be cloned.
 * FindSQLEngineError.GetError scans an XML reply for an Error element and builds an exception from
 * its type attribute and its Class, Module, Method and Message elements, or returns null when the
 * reply holds none.
 */
using System;
using System.Collections.Generic;
using Torritix.Tuning.SQLSvr.Domain.Common;
using System.Waf.Foundation;
using System.Collections.ObjectModel;
using Torritix.Tuning.Common.Foundation;
using Torritix.Tuning.Common.Foundation.Utils;

namespace Torritix.Tuning.SQLSvr.Domain.FindSQL.Models
{
    public class DashboardGroupModel : Model, ICloneable
    {
        #region Const, Variables, Property
        /// <summary>
        /// These are the property names passed to RaisePropertyChanged, and they must match the
        /// public property names for bindings to update.
        /// </summary>
        private const string C_Prop_RowSources = "RowSources";
        private const string C_Prop_IsExpanded = "IsExpanded";
        private const string C_Prop_GroupKey = "GroupKey";

        private ObservableCollection<DashboardRowModel> FRowSources;
        public ObservableCollection<DashboardRowModel> RowSources
        {
            get { return FRowSources; }
            set
            {
                // Each setter stores and notifies only when the value differs, so assigning the
                // same collection, flag or key again raises no event.
                if (FRowSources != value)
                {
                    FRowSources = value;
                    base.RaisePropertyChanged(C_Prop_RowSources);
                }
            }
        }

        private bool FIsExpanded;
        public bool IsExpanded
        {
            get { return FIsExpanded; }
            set
            {
                if (FIsExpanded != value)
                {
                    FIsExpanded = value;
                    base.RaisePropertyChanged(C_Prop_IsExpanded);
                }
            }
        }

        private DashboardGroupType FGroupKey;
        public DashboardGroupType GroupKey
        {
            get { return FGroupKey; }
            set
            {
                if (FGroupKey != value)
                {
                    FGroupKey = value;
                    base.RaisePropertyChanged(C_Prop_GroupKey);
                }
            }
        }
        #endregion Const, Variables, Property

        /// <summary>
        /// Copies GroupKey and IsExpanded. The rows themselves are not cloned here: a new
        /// collection is filled from RowSources with AddRange, so adding to or removing from the
        /// clone's list leaves the original's list unchanged.
        /// </summary>
        public object Clone()
        {
            DashboardGroupModel aNew = new DashboardGroupModel();
            aNew.GroupKey = GroupKey;
            aNew.IsExpanded = IsExpanded;
            // When RowSources has no elements by HasElement, the clone's RowSources stays at its
            // default null instead of becoming an empty collection.
            if (RowSources.HasElement())
            {
                aNew.RowSources = new ObservableCollection<DashboardRowModel>();
                aNew.RowSources.AddRange(RowSources);
            }
            return aNew;
        }
    }

    public class DashboardRowModel : Model, ICloneable
    {
        #region Const, Variables, Property
        private const string C_Prop_IsExpanded = "IsExpanded";
        
        private bool FIsExpanded;
        public bool IsExpanded
        {
            get { return FIsExpanded; }
            set
            {
                if (FIsExpanded != value)
                {
                    FIsExpanded = value;
                    base.RaisePropertyChanged(C_Prop_IsExpanded);
                }
            }
        }

        /// <summary>
        /// The setter compares with object inequality, which is reference comparison. Unlike
        /// IsExpanded, it raises no PropertyChanged.
        /// </summary>
        private object FRowKey;
        public object RowKey
        {
            get { return FRowKey; }
            set 
            {
                if (FRowKey != value)
                {
                    FRowKey = value;
                }
            }
        }
        #endregion Const, Variables, Property

        public object Clone()
        {
            // The copy is shallow, so both rows hold the same RowKey object reference.
            return new DashboardRowModel() { IsExpanded = this.IsExpanded, RowKey = this.RowKey };
        }
    }

    /// <summary>
    /// An exception built from the engine's error XML, whose Type, Message and Source come from
    /// that XML instead of the usual Exception data.
    /// </summary>
    public class FindSQLEngineError : Exception
    {
        // For Xml Error
        protected const string C_Error = "Error";
        /// <summary>
        /// This substring serves as a cheap pre-check before any XML is parsed.
        /// </summary>
        protected const string StartOfErrorNode = "<Error";
        protected const string C_Errtype = "type";
        protected const string C_ErrModule = "Module";
        protected const string C_ErrClass = "Class";
        protected const string C_ErrMethod = "Method";
        protected const string C_ErrMessage = "Message";

        private string FType;
        public string Type { get { return this.FType; } }

        #region Originl Exception Message
        private string FClass;
        private string FMethod;
        private string FModule;
        #endregion

        private string FMessage;
        /// <summary>
        /// Returns the message that GetError took from the XML. An instance made with the default
        /// constructor returns null.
        /// </summary>
        public override string Message { get { return this.FMessage; } }

        /// <summary>
        /// Returns null when aXML lacks "&lt;Error" or holds no element named Error. aXML must not
        /// be null, because Contains is called on it first.
        /// </summary>
        public static FindSQLEngineError GetError(string aXML)
        {
            string aType = "";
            string aClass = "";
            string aMethod = "";
            string aModule = "";
            string aMessage = "";
            bool isErrorNode = false;
            if (aXML.Contains(StartOfErrorNode))
            {
                using (System.IO.StringReader sr = new System.IO.StringReader(aXML))
                {
                    using (System.Xml.XmlReader aReader = System.Xml.XmlReader.Create(sr))
                    {
                        // MoveToContent puts the reader on the root element, and the do/while
                        // tests that node before the first Read, so an Error element at the root
                        // is found as well.
                        aReader.MoveToContent();
                        //It's important to call Read() for XmlReader because it's forward only, the
                        // first time you call Read() it move to first element.
                        do
                        {
                            if (aReader.NodeType == System.Xml.XmlNodeType.Element)//is element
                            {
                                if (aReader.Name == C_Error)
                                {
                                    isErrorNode = true;
                                    // The type attribute is read first, while the reader is still
                                    // positioned on the Error element itself.
                                    aType = aReader.GetAttribute(C_Errtype);
                                    aMessage = TBaseXMLOperator.readNodeValue(aReader);
                                }
                                // isErrorNode is never reset. Once an Error element has been seen,
                                // every later element named Class, Method, Module or Message
                                // anywhere in the document is taken, and a later value overwrites
                                // an earlier one. A Message element also replaces the text read
                                // from Error itself.
                                if (isErrorNode)
                                {
                                    if (aReader.Name == C_ErrClass)
                                    {
                                        aClass = TBaseXMLOperator.readNodeValue(aReader);
                                    }
                                    else if (aReader.Name == C_ErrMethod)
                                    {
                                        aMethod = TBaseXMLOperator.readNodeValue(aReader);
                                    }
                                    else if (aReader.Name == C_ErrModule)
                                    {
                                        aModule = TBaseXMLOperator.readNodeValue(aReader);
                                    }
                                    else if (aReader.Name == C_ErrMessage)
                                    {
                                        aMessage = TBaseXMLOperator.readNodeValue(aReader);
                                    }
                                }
                            }
                        }
                        while (aReader.Read());
                    }
                }
            }

            if (isErrorNode)
            {
                // Source joins the parts in Class.Module.Method order. For example, Class "TSet",
                // Module "Core" and Method "Load" give "TSet.Core.Load". A part that was never
                // found leaves an empty segment, as in "TSet..Load".
                return new FindSQLEngineError()
                {
                    FType = aType,
                    FClass = aClass,
                    FMethod = aMethod,
                    FModule = aModule,
                    FMessage = aMessage,
                    Source = aClass + "." + aModule + "." + aMethod
                };
            }
            else
            {
                return null;
            }
        }

    }
}
