/*
 * Builds the tool column group of the report tree: a zero-width Tool header node holding fixed
 * child columns for tool data, two user-defined field nodes, a status list column and a tool
 * parent group. It then appends one dynamic node for each user-defined field that targets tools or
 * tool locations. The field list comes from the caller or, when none is given, is read in full
 * from the database named in the request.
 */
using System.Collections.Generic;
using System.Linq;
using ToolControlSystem;
using System.Data.Common;
using ToolControlDatabase;
using ToolControlDatabase.Getters;
using ToolControlSystem.Enums;
using System.Runtime.Serialization;
using ToolControlSystem.Wcf;
using GrapeCityInterface;
namespace ToolControlReports.Nodes
{
    [DataContract]
    public class ToolTreeNode : ReportTreeNode
    {
        /// <summary>
        /// basicInfoOnly leaves MP, DateCreated and DateModified unselected; the serial number is
        /// always selected, and every other child starts unselected.
        /// </summary>
        public ToolTreeNode(ReportTreeNode parent, bool isSelected, ReportFilterInfo filterInfo, WcfReportRequestData request, bool basicInfoOnly = false, List<WcfUserDefinedField> userDefinedFieldInfo = null)
            : base(parent, ReportHeadersEnum.Tool, isSelected, width: 0f, filterInfo: filterInfo, usableInReport: true, hasOwnChildren:true)
        {
            {
                // Collected in a local list and assigned once, because the base constructor left
                // Children null for this node.
                var children = new ObservableCollectionRange<ReportTreeNode>();
                children.Add(new ReportTreeNode(this, ReportHeadersEnum.SerialNumber, true, 1.0f, new ReportStringFilter(), true, reportConverter: null));
                children.Add(new ReportTreeNode(this, ReportHeadersEnum.MP, !basicInfoOnly, 1.0f, new ReportStringFilter(), true, reportConverter: null));
                children.Add(new ReportTreeNode(this, ReportHeadersEnum.ToolName, false, 1.0f, new ReportStringFilter(), true, reportConverter: null));
                children.Add(new ReportTreeNode(this, ReportHeadersEnum.ToolDescription, false, 1.0f, new ReportStringFilter(), true, reportConverter: null));
                children.Add(new ReportTreeNode(this, ReportHeadersEnum.DateCreated, !basicInfoOnly, 1.0f, new ReportIntFilter(), true, reportConverter: null));
                children.Add(new ReportTreeNode(this, ReportHeadersEnum.DateModified, !basicInfoOnly, 1.0f, new ReportIntFilter(), true, reportConverter: null));
                children.Add(new ReportTreeNode(this, ReportHeadersEnum.IssueBehavior, false, 1.0f, new ReportIntFilter(), true, reportConverter: null));
                children.Add(new UserDefinedFieldNode(this, ReportHeadersEnum.UserDefinedFieldTool1, false, request));
                children.Add(new UserDefinedFieldNode(this, ReportHeadersEnum.UserDefinedFieldTool2, false, request));
                // Status is not usable in the report, which would turn movement off by default, so
                // movement is enabled explicitly; its list filter is built from the request.
                children.Add(new ReportTreeNode(this, ReportHeadersEnum.Status, false, filterInfo: new ReportListFilter(ReportHeadersEnum.Status, request), usableInReport:false, allowNodeMovement:true, displayFilter:true, reportConverter:new IssueBehaviorReportDataConverter()));
                // Checkout id values go through a hex string converter instead of the default
                // string converter.
                children.Add(new ReportTreeNode(this, ReportHeadersEnum.SequentialCheckoutId, false, 1.0f, new ReportStringFilter(), usableInReport: true, displayFilter:true, reportConverter: new HexStringReportDataConverter()));
                children.Add(new ReportTreeNode(this, ReportHeadersEnum.ToolCertifiedPartNumber, false, 1.0f, new ReportStringFilter(), usableInReport: true, displayFilter:true, reportConverter: null));
                children.Add(new ReportTreeNode(this, ReportHeadersEnum.ToolItemsAffectedMax, false, 1.25f, new ReportIntFilter(), usableInReport: true, displayFilter:true, reportConverter: null));
                children.Add(new ReportTreeNode(this, ReportHeadersEnum.ToolItemsAffectedCount, false, 1.25f, new ReportIntFilter(), usableInReport: true, displayFilter: true, reportConverter: null));
                children.Add(new ToolParentNode(this, false, filterInfo: null, request: request));
                Children = children;
            }

            // Only a null list triggers the database read; an empty list passed in skips the read
            // and adds no dynamic nodes.
            if (userDefinedFieldInfo == null)
            {
                // The connection is opened only to read every user-defined field, and it is
                // disposed when the block ends.
                using (var dbConnection = DalFactory.GetDbConnection(request.DbConnectionString))
                {
                    dbConnection.Open();

                    userDefinedFieldInfo = new WcfUserDefinedFieldGetter(dbConnection).GetAll();
                }
            }

            if (userDefinedFieldInfo != null && userDefinedFieldInfo.Count > 0)
            {
                // Matching fields are appended after the fixed children, in the order the list
                // returns them.
                foreach (var udfTool in userDefinedFieldInfo.Where(udf => udf.TargetTable == UserDefinedFieldTargets.Tools || udf.TargetTable == UserDefinedFieldTargets.ToolLocation).Select(udf => new UserDefinedFieldDynamicNode(this, udf)).ToList())  //avoid enumerator changed problem
                {
                    Children.Add(udfTool);
                }
            }
        }

        private ToolTreeNode() 
        { //for serialization
        }
    }
}
