/*
 * Defines the data-contract node of a report column tree and the abstract filter it carries. Each
 * node stores one column header plus selection, width and filter state, raises PropertyChanged on
 * edits, and exposes commands whose execute methods toggle that state or reorder the node among
 * its parent's children. Selecting or deselecting a column pushes the change up the parent chain,
 * because each parent recomputes its own selection from its children. GetReportHeader turns a node
 * into a ReportHeader with a SQL filter and parameters from its ReportFilterInfo. After
 * deserialization, RestoreDataFromSerialization rebuilds commands, parent links and filter text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Data.Common;
using System.Runtime.Serialization;
using System.Windows.Input;
using ToolControlSystem;
using ToolControlSystem.Enums;
using System.Xml.Serialization;
using ToolControlSystem.Wcf;
using GrapeCityInterface;

namespace ToolControlReports.Nodes
{
    /// <summary>
    /// Lists the concrete node and converter types so the data contract serializer can recreate
    /// derived objects held in Children, which is typed as ReportTreeNode, and in
    /// DbConvertReportData, which is typed as an interface.
    /// </summary>
    [KnownType(typeof(UserDefinedFieldDynamicNode))]
    [KnownType(typeof(UserDefinedFieldNode))]
    [KnownType(typeof(ToolTreeNode))]
    [KnownType(typeof(DeviceLocationNode))]
    [KnownType(typeof(ToolLocationNode))]
    [KnownType(typeof(ToolQuantityNode))]
    [KnownType(typeof(MasterToolQuantityNode))]
    [KnownType(typeof(MasterToolNode))]
    [KnownType(typeof(EmployeeTreeNode))]
    [KnownType(typeof(AffectedEmployeeTreeNode))]
    [KnownType(typeof(ResponsibleEmployeeNode))]
    [KnownType(typeof(MaintenanceNode))]
    [KnownType(typeof(StringReportDataConverter))]
    [KnownType(typeof(DateTimeReportDataConverter))]
    [KnownType(typeof(HexStringReportDataConverter))]
    [KnownType(typeof(IssueBehaviorReportDataConverter))]
    [KnownType(typeof(ToolParentNode))]
    [KnownType(typeof(GroupByNode))]
    [KnownType(typeof(EmployeeTIPResponsibleNode))]
    [KnownType(typeof(EmployeeTIPOriginatorNode))]
    [KnownType(typeof(EmployeePersonalToolOwnerNode))]
    [KnownType(typeof(PersonalToolNode))]
    [KnownType(typeof(TipLocationNode))]
    [KnownType(typeof(TipDestEmployeeNode))]
    [KnownType(typeof(TipDestLocationNode))]
    [DataContract]
    public class ReportTreeNode : INotifyPropertyChanged, IExtensibleDataObject
    {
        /// <summary>
        /// Parent link used for selection propagation and for moving. It is not a data member, so
        /// after deserialization it stays null until RestoreDataFromSerialization on the parent
        /// sets it.
        /// </summary>
        private ReportTreeNode mParentNode;

        /// <summary>
        /// Changes only the link: it neither removes the node from the old parent's Children nor
        /// adds it to the new parent's.
        /// </summary>
        public void SetNewParent(ReportTreeNode newParent)
        {
            mParentNode = newParent;
        }

        /// <summary>
        /// Child column nodes. The base constructor creates an empty collection only when
        /// hasOwnChildren is false; otherwise the derived constructor must assign it.
        /// </summary>
        [DataMember]
        public ObservableCollectionRange<ReportTreeNode> Children { get; set; }

        /// <summary>
        /// Serialized as a plain int so that a stored value with no matching ReportHeadersEnum
        /// member can still be read; the ColumnHeader getter maps such values to None.
        /// </summary>
        [DataMember] private int mColumnHeader;
        public ReportHeadersEnum ColumnHeader
        {
            get
            {
                // Example: a stored value with no enum member returns None, which
                // RestoreDataFromSerialization then uses to drop unselected stale children.
                if (Enum.IsDefined(typeof(ReportHeadersEnum), mColumnHeader))
                {
                    return (ReportHeadersEnum) mColumnHeader;
                }

                return ReportHeadersEnum.None;
            }
            set
            {
                mColumnHeader = (int) value;
            }
        }
        /// <summary>
        /// Localized header text from the enum's type converter in the current UI culture. Derived
        /// nodes may override it, and it also feeds the filter summary and the report header.
        /// </summary>
        public virtual string DisplayName
        {
            get
            {
                return TypeDescriptor.GetConverter(typeof(ReportHeadersEnum))
                    .ConvertToString(null, CultureInfo.CurrentUICulture, ColumnHeader);
            }
        }

        private string mEditorDisplayNameOverride;
        /// <summary>
        /// Editor-only label: the override when one is set, otherwise DisplayName, so report
        /// headers keep using DisplayName.
        /// </summary>
        public string EditorDisplayName
        {
            get { return mEditorDisplayNameOverride ?? DisplayName; }
        }

        /// <summary>
        /// Passing null returns the editor label to DisplayName.
        /// </summary>
        public void OverrideEditorDisplayName(string overrideValue)
        {
            mEditorDisplayNameOverride = overrideValue;
        }

        private bool mColumnSelected;
        [DataMember]
        public bool ColumnSelected
        {
            get { return mColumnSelected; }
            set
            {
                // Only a real change notifies and propagates, which is also what ends the upward
                // walk through the parents.
                if (value != mColumnSelected)
                {
                    mColumnSelected = value;
                    OnPropertyChanged("ColumnSelected");

                    // Lets the parent recompute its own ColumnSelected from its children. That
                    // setter notifies its own parent in turn, so the change climbs until some
                    // level's value stays the same.
                    mParentNode?.ChildColumnSelectedUpdated();
                }
            }
        }

        [DataMember]
        public bool ColumnRequired { get; set; }

        /// <summary>
        /// Defaults to true; the constructor sets it to false for nodes that build their own
        /// children.
        /// </summary>
        private bool mEditableColumn = true;
        [DataMember]
        public bool EditableColumn
        {
            get { return mEditableColumn; }
            set
            {
                if (value != mEditableColumn)
                {
                    mEditableColumn = value;
                    OnPropertyChanged("EditableColumn");
                }
            }
        }

        /// <summary>
        /// Current width; ClearWidthExecute resets it to DefaultWidth.
        /// </summary>
        private float mWidth;
        [DataMember]
        public float Width
        {
            get { return mWidth; }
            set
            {
                if (value != mWidth)
                {
                    mWidth = value;
                    OnPropertyChanged("Width");
                }
            }
        }

        /// <summary>
        /// The width given to the constructor, kept so that a custom width can be reset.
        /// </summary>
        private float mDefaultWidth;
        [DataMember]
        public float DefaultWidth
        {
            get { return mDefaultWidth; }
            set
            {
                if (value != mDefaultWidth)
                {
                    mDefaultWidth = value;
                    OnPropertyChanged("DefaultWidth");
                }
            }
        }

        /// <summary>
        /// Whether the user added a filter. Only together with a non-null FilterInfo does it
        /// produce a SQL filter in the report header.
        /// </summary>
        private bool mFilterSelected;
        [DataMember]
        public bool FilterSelected
        {
            get { return mFilterSelected; }
            set
            {
                if (value != mFilterSelected)
                {
                    mFilterSelected = value;
                    OnPropertyChanged("FilterSelected");
                }
            }
        }

        /// <summary>
        /// Column filter. It may be null, in which case header building and the filter command
        /// handlers skip filter work.
        /// </summary>
        private ReportFilterInfo mFilterInfo;
        [DataMember]
        public ReportFilterInfo FilterInfo
        {
            get { return mFilterInfo; }
            set
            {
                if (value != mFilterInfo)
                {
                    mFilterInfo = value;
                    OnPropertyChanged("FilterInfo");
                }
            }
        }

        /// <summary>
        /// Toggled by the edit and clear width commands to show whether a custom width is in use.
        /// </summary>
        private bool mWidthSelected;
        [DataMember]
        public bool WidthSelected
        {
            get { return mWidthSelected; }
            set
            {
                if (value != mWidthSelected)
                {
                    mWidthSelected = value;
                    OnPropertyChanged("WidthSelected");
                }
            }
        }

        /// <summary>
        /// User-facing summary of the active filter, built by FilterInfo.GetFilterByString and
        /// recomputed after deserialization.
        /// </summary>
        private string mFilteredByString;
        [DataMember]
        public string FilteredByString
        {
            get { return mFilteredByString; }
            set
            {
                if (value != mFilteredByString)
                {
                    mFilteredByString = value;
                    OnPropertyChanged("FilteredByString");
                }
            }
        }

        private bool mIsExpanded;
        [DataMember]
        public bool IsExpanded
        {
            get { return mIsExpanded; }
            set
            {
                if (mIsExpanded != value)
                {
                    mIsExpanded = value;
                    OnPropertyChanged("IsExpanded");
                }
            }
        }

        /// <summary>
        /// Set in the constructor from the column's data type and used there to choose the default
        /// converter.
        /// </summary>
        private bool mIsDateTime;
        [DataMember]
        public bool IsDateTime
        {
            get { return mIsDateTime; }
            set
            {
                if (value != mIsDateTime)
                {
                    mIsDateTime = value;
                    OnPropertyChanged("IsDateTime");
                }
            }
        }

        /// <summary>
        /// Converter passed into ReportHeader for the column's data. The constructor chooses a
        /// default when none is given.
        /// </summary>
        private IConvertReportData mDbConvertReportData;
        [DataMember]
        public IConvertReportData DbConvertReportData
        {
            get { return mDbConvertReportData; }
            set
            {
                if (value != mDbConvertReportData)
                {
                    mDbConvertReportData = value;
                    OnPropertyChanged("DbConvertReportData");
                }
            }
        }

        /// <summary>
        /// Passed inverted to ReportHeader, and used as the default source for AllowNodeMovement,
        /// DisplayWidth and DisplayFilterMsg.
        /// </summary>
        [DataMember]
        public bool UsableInReport { get; set; }

        [DataMember]
        public bool AllowNodeMovement { get; set; }

        [DataMember]
        public bool DisplayFilter { get; set; }

        [DataMember]
        public bool DisplayWidth { get; set; }

        [DataMember]
        public bool DisplayFilterMsg { get; set; }

        /// <summary>
        /// The commands are neither data members nor XML-serialized, so SetupCommands rebuilds them
        /// after deserialization.
        /// </summary>
        [XmlIgnore]
        public ICommand AddFilterCommand { get; set; }
        [XmlIgnore]
        public ICommand ClearFilterCommand { get; set; }
        [XmlIgnore]
        public ICommand EditWidthCommand { get; set; }
        [XmlIgnore]
        public ICommand ClearWidthCommand { get; set; }
        [XmlIgnore]
        public ICommand MoveUpCommand { get; set; }
        [XmlIgnore]
        public ICommand MoveDownCommand { get; set; }

        public ReportTreeNode(ReportTreeNode parent, ReportHeadersEnum column, bool isSelected, float width = 1.0f, ReportFilterInfo filterInfo = null, bool usableInReport = true, bool? allowNodeMovement = null, bool displayFilter = true, bool? displayWidth = null, bool? displayFilterMsg = null, IConvertReportData reportConverter = null, bool hasOwnChildren = false, bool preSelectFilter = false)
        {
            mParentNode = parent;
            ColumnHeader = column;
            // Sets the backing field rather than the property, so the parent is not asked to
            // recompute its selection while its children are still being created.
            mColumnSelected = isSelected;
            mWidth = width;
            // Example: a width of 1.25f gives both Width and DefaultWidth 1.25f, so clearing the
            // width later returns it to 1.25f.
            mDefaultWidth = width;
            FilterInfo = filterInfo;
            IsDateTime = column.GetColumnDataType() == typeof(DateTime);
            UsableInReport = usableInReport;
            // Null options follow usableInReport. For example, usableInReport false with no
            // overrides gives AllowNodeMovement false, DisplayWidth false and DisplayFilterMsg
            // true.
            AllowNodeMovement = allowNodeMovement ?? usableInReport;
            DisplayFilter = displayFilter;
            DisplayWidth = displayWidth ?? usableInReport;
            DisplayFilterMsg = displayFilterMsg ?? !usableInReport;

            // With hasOwnChildren set, Children stays null until the derived constructor assigns
            // it, and the column is marked not editable.
            if (hasOwnChildren)
            {
                //should be handled by the derived class
                mEditableColumn = false;
            }
            else
            {
                mEditableColumn = true;
                Children = new ObservableCollectionRange<ReportTreeNode>();
            }

            // Without an explicit converter, a DateTime column gets a date-time converter
            // (date-only when the column says so); any other column gets a string converter.
            if (reportConverter == null)
            {
                if (IsDateTime)
                {
                    DbConvertReportData = new DateTimeReportDataConverter { DateOnly = column.DisplayDateOnly() };
                }
                else
                {
                    DbConvertReportData = new StringReportDataConverter();
                }
            }
            else
            {
                DbConvertReportData = reportConverter;
            }

            // Pre-selecting a filter needs a filter object; without one, the flag is ignored.
            if (preSelectFilter && FilterInfo != null)
            {
                FilterSelected = true;
                FilteredByString = FilterInfo.GetFilterByString(DisplayName);
            }

            // Also called from RestoreDataFromSerialization, because the serialization constructor
            // builds no commands.
            SetupCommands();
        }

        /// <summary>
        /// Sets nothing, creates no Children and builds no commands; RestoreDataFromSerialization
        /// rebuilds the state that is not serialized.
        /// </summary>
        protected ReportTreeNode()
        {
            //for serialization
        }

        public virtual ReportHeader GetReportHeader(bool supportHotLinks, Dictionary<ReportHeadersEnum, string> columnStringsDictionary)
        {
            // Builds the header from the column, display name, width, inverted UsableInReport and
            // converter. The overridable filter step then fills in Filter, FilterParameters and
            // NotForDisplay.
            var header = new ReportHeader(ColumnHeader, DisplayName, Width, !UsableInReport, DbConvertReportData);
            AddFilterInfoToReportHeader(header, supportHotLinks, columnStringsDictionary);
            return header;
        }

        /// <summary>
        /// Returns the "Filter" for ColumnSelected && FilterSelected, null otherwise
        /// </summary>
        public virtual string GetSqlFilterStringDirectly(Dictionary<ReportHeadersEnum, string> columnStringsDictionary)
        {
            if (ColumnSelected && FilterSelected)
            {
                // Builds a full header with hot links off only to read its Filter. The result is
                // still null when FilterInfo is null.
                return GetReportHeader(false, columnStringsDictionary).Filter;
            }

            return null;
        }

        protected virtual void AddFilterInfoToReportHeader(ReportHeader header, bool supportHotLinks, Dictionary<ReportHeadersEnum, string> columnStringsDictionary)
        {
            //construct filter caluse
            if (FilterSelected && FilterInfo != null)
            {
                // The clause uses the header's SQL query column name, and StaticName serves as the
                // parameter base name, the same name passed to GetFilterParameters so that the
                // clause and the parameters match.
                header.Filter = FilterInfo.GetSqlFilterString(header.GetSqlQueryColumnName(columnStringsDictionary), header.StaticName, columnStringsDictionary);
                header.FilterParameters = FilterInfo.GetFilterParameters(header.StaticName);
            }
            else
            {
                // Set to null explicitly, so a null Filter on the header always means that no
                // filter applies.
                header.Filter = null;
                header.FilterParameters = null;
            }

            // NotForDisplay is set only for usable hot-link columns when hot links are requested;
            // otherwise it keeps the value ReportHeader gave it.
            if (supportHotLinks)
            {
                if (UsableInReport && ColumnHeader.IsHotlink())
                {
                    //for cells without data we currently display a bunch of -s, but then create a hotlink on it
                    //nobody wants a clikable "-------"... so then we mark the cell to be shown as whitespace instead
                    header.NotForDisplay = !ColumnSelected;
                }
            }
        }

        private void SetupCommands()
        {
            // Each command is enabled through its CanExecute method and passes its Execute method
            // to BaseThreadHelper.BackgroundTaskWithExceptionLoggingAsync instead of calling it
            // directly; the command parameter is ignored.
            AddFilterCommand = new SimpleCommand
            {
                CanExecuteDelegate = x => AddFilterCanExecute(),
                ExecuteDelegate = x => BaseThreadHelper.BackgroundTaskWithExceptionLoggingAsync(AddFilterExecute)
            };

            ClearFilterCommand = new SimpleCommand
            {
                CanExecuteDelegate = x => ClearFilterCanExecute(),
                ExecuteDelegate = x => BaseThreadHelper.BackgroundTaskWithExceptionLoggingAsync(ClearFilterExecute)
            };

            EditWidthCommand = new SimpleCommand
            {
                CanExecuteDelegate = x => EditWidthCanExecute(),
                ExecuteDelegate = x => BaseThreadHelper.BackgroundTaskWithExceptionLoggingAsync(EditWidthExecute)
            };

            ClearWidthCommand = new SimpleCommand
            {
                CanExecuteDelegate = x => ClearWidthCanExecute(),
                ExecuteDelegate = x => BaseThreadHelper.BackgroundTaskWithExceptionLoggingAsync(ClearWidthExecute)
            };

            MoveUpCommand = new SimpleCommand
            {
                CanExecuteDelegate = x => MoveUpCanExecute(),
                ExecuteDelegate = x => BaseThreadHelper.BackgroundTaskWithExceptionLoggingAsync(MoveUpExecute)
            };

            MoveDownCommand = new SimpleCommand
            {
                CanExecuteDelegate = x => MoveDownCanExecute(),
                ExecuteDelegate = x => BaseThreadHelper.BackgroundTaskWithExceptionLoggingAsync(MoveDownExecute)
            };
        }

        public void MoveNode(ReportTreeNode node, ReportNodeDirection direction)
        {
            // Moves a direct child one place within Children. A node that is not a child, or that
            // is already first when moving up or last when moving down, leaves the order
            // unchanged. Example: with three children, moving index 2 down fails the index < 2
            // check.
            var index = Children.IndexOf(node);

            //Not a child
            if (index == -1)
            {
                return;
            }

            if (direction == ReportNodeDirection.Up)
            {
                if (index > 0)
                {
                    Children.Move(index, index - 1);
                }
            }
            else
            {
                if (index < Children.Count - 1)
                {
                    Children.Move(index, index + 1);
                }
            }
        }

        public void ChildColumnSelectedUpdated()
        {
            // Marks this node selected when any child is selected and unselected when none are;
            // through the ColumnSelected setter, the result keeps climbing the parent chain.
            ColumnSelected = Children.Any(x => x.ColumnSelected);
        }

        public virtual void RestoreDataFromSerialization(WcfReportRequestData request)
        {
            // Rebuilds what the serializer does not carry: commands, filter text, list filter
            // items (from the request's connection string) and parent links. It then recurses into
            // each child before pruning this level.
            SetupCommands();

            // The filter text becomes the summary when a filter is selected and empty otherwise;
            // nodes without FilterInfo keep their stored text.
            if (FilterInfo != null) FilteredByString = FilterSelected ? FilterInfo.GetFilterByString(DisplayName) : string.Empty;

            if (FilterInfo is ReportListFilter filter)
            {
                filter.RefreshSelectedItemsList(request.DbConnectionString, false);
            }

            foreach (var child in Children)
            {
                // Parent links are not serialized, so each child is reattached here before it
                // restores its own subtree.
                child.mParentNode = this;
                child.RestoreDataFromSerialization(request);
            }

            //clean up after database changes
            if (Children.Count > 0)
            {
                // Children whose stored header now reads as None are dropped unless selected. The
                // matches are copied to a list first so the collection is not changed while it is
                // being enumerated, and change notifications are raised.
                Children.ModifyCollection(items =>
                {
                    foreach (var unwantedChild in items.Where(c => c.ColumnHeader == ReportHeadersEnum.None && !c.ColumnSelected).ToList())
                    {
                        items.Remove(unwantedChild);
                    }
                }, suppressNotification: false);
            }
        }

        /// <summary>
        /// allows the derived classes to filter equivalent nodes, which don't require any special additional processing
        /// </summary>
        public virtual bool IsEquivalentNode(ReportTreeNode otherNode)
        {
            // The base check compares only ColumnHeader, so two nodes for the same column match
            // whatever their selection, width or filter.
            return ColumnHeader == otherNode.ColumnHeader;
        }

        /// <summary>
        /// Sets up a callback, run as a background task, to be called when the filter of this node changes.
        /// </summary>
        public void SetIsChangedCallback(Action<bool> callback)
        {
            // Requires FilterInfo to be set. The new callback replaces any earlier one and
            // receives the filter's bool by way of
            // BaseThreadHelper.BackgroundTaskWithExceptionLoggingAsync.
            FilterInfo.OnIsChangedCallback = x => BaseThreadHelper.BackgroundTaskWithExceptionLoggingAsync(() => callback(x));
        }

        #region INotifyPropertyChanged Implementation
        /// <summary>
        /// Excluded from serialization so that subscribers are not stored with the node.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
        #region IExtensibleDataObject Implementation
        /// <summary>
        /// Holds data members the contract does not know, so they survive a deserialize and
        /// serialize round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
        #endregion IExtensibleDataObject Implementation

        #region Command Methods

        //respond to target of add filter command in the BaseViewModel
        public bool AddFilterCanExecute()
        {
            // Add and clear filter are exclusive: which one is available depends only on
            // FilterSelected.
            return !FilterSelected;
        }

        //respond to target of clear filter command in the BaseViewModel
        public bool ClearFilterCanExecute()
        {
            return FilterSelected;
        }

        //respond to target of add filter command in the BaseViewModel
        public void AddFilterExecute()
        {
            Common.Log.Write("User input");
            FilterSelected = true;

            // Only an exact ReportDateTimeFilter calls the change callback on add, passing false;
            // other filter types, including subclasses of it, do not.
            if (FilterInfo != null && FilterInfo.GetType() == typeof(ReportDateTimeFilter))
            {
                FilterInfo.OnIsChangedCallback?.Invoke(false);
            }
        }

        //respond to target of clear filter command in the BaseViewModel
        public void ClearFilterExecute()
        {
            Common.Log.Write("User input");
            FilterSelected = false;

            // On clear, any filter type is reset first and then the change callback is called with
            // false.
            if (FilterInfo != null)
            {
                FilterInfo.ClearFilter();
                FilterInfo.OnIsChangedCallback?.Invoke(false);
            }
        }

        //respond to target of edit width command in the BaseViewModel
        public bool EditWidthCanExecute()
        {
            // Like the filter commands, edit width and clear width are exclusive on WidthSelected.
            return !WidthSelected;
        }

        //respond to target of clear width command in the BaseViewModel
        public bool ClearWidthCanExecute()
        {
            return WidthSelected;
        }

        //respond to target of edit width command in the BaseViewModel
        public void EditWidthExecute()
        {
            Common.Log.Write("User input");
            WidthSelected = true;
        }

        //respond to target of clear width command in the BaseViewModel
        public void ClearWidthExecute()
        {
            Common.Log.Write("User input");
            WidthSelected = false;
            // Dropping the custom width restores the width given to the constructor.
            Width = DefaultWidth;
        }

        public bool MoveUpCanExecute()
        {
            // Moving is offered only for selected columns; AllowNodeMovement is not checked here.
            return ColumnSelected;
        }

        public void MoveUpExecute()
        {
            // Asks the parent to reorder its Children, which needs the parent link set by the
            // constructor or by restore.
            mParentNode.MoveNode(this, ReportNodeDirection.Up);
        }

        public bool MoveDownCanExecute()
        {
            return ColumnSelected;
        }

        public void MoveDownExecute()
        {
            mParentNode.MoveNode(this, ReportNodeDirection.Down);
        }
        #endregion
    }


    /// <summary>
    /// The KnownType entries let the serializer restore the concrete filter behind a
    /// ReportFilterInfo reference.
    /// </summary>
    [DataContract, KnownType(typeof(ReportStringFilter)), KnownType(typeof(ReportListFilter)),
     KnownType(typeof(ReportDateTimeFilter)), KnownType(typeof(ReportIntFilter)), KnownType(typeof(ReportFloatFilter))]
    public abstract class ReportFilterInfo : IExtensibleDataObject
    {
        /// <summary>
        /// A public field that is not a data member, so it is lost on serialization.
        /// SetIsChangedCallback sets it, and the filter command handlers call it.
        /// </summary>
        public Action<bool> OnIsChangedCallback;

        public abstract string GetFilterByString(string columnDisplayName);
        /// <summary>
        /// ReportTreeNode passes the header's StaticName as sqlParamBaseName both here and to
        /// GetFilterParameters.
        /// </summary>
        public abstract string GetSqlFilterString(string sqlColumnName, string sqlParamBaseName, Dictionary<ReportHeadersEnum, string> columnStringsDictionary);
        public abstract List<DbParameter> GetFilterParameters(string sqlParamBaseName);

        /// <summary>
        /// Called by ClearFilterExecute before the change callback runs.
        /// </summary>
        public abstract void ClearFilter();

        #region IExtensibleDataObject Implementation
        public ExtensionDataObject ExtensionData { get; set; }
        #endregion IExtensibleDataObject Implementation
    }
}
