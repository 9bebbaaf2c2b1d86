/*
 * Defines the parent tool column group and the SQL that supplies its values. The constructor adds
 * nine unselected children: part number, description, customer ID, serial number and database ID,
 * two user-defined field columns, tag and location. The two queries return one row per
 * parent-child link in ToolsParentChild, keyed by ChildId. Each row carries the parent tool's data
 * and the drawer of the top parent's pocket. The second query repeats the same values under
 * GroupBy-prefixed aliases.
 */
using ToolControlSystem;
using ToolControlSystem.Wcf;
using ToolControlSystem.Enums;
using System.Runtime.Serialization;
using ToolControlSystem.LocalizedText;

namespace ToolControlReports.Nodes {
    [DataContract]
    public class ToolParentNode : ReportTreeNode {
        public ToolParentNode(ReportTreeNode parent, bool isSelected, ReportFilterInfo filterInfo, WcfReportRequestData request) :
            base(parent, ReportHeadersEnum.ParentTool, isSelected, 0F, filterInfo) {
            ObservableCollectionRange<ReportTreeNode> children = new ObservableCollectionRange<ReportTreeNode>();

            children.Add(new ReportTreeNode(this, ReportHeadersEnum.ParentToolPartNumber, false, 1F, new ReportStringFilter()));
            children.Add(new ReportTreeNode(this, ReportHeadersEnum.ParentToolDescription, false, 1F, new ReportStringFilter()));
            children.Add(new ReportTreeNode(this, ReportHeadersEnum.ParentToolCustomerID, false, 1F, new ReportStringFilter()));
            children.Add(new ReportTreeNode(this, ReportHeadersEnum.ParentToolSerialNumber, false, 1F, new ReportStringFilter()));
            // The database ID is numeric, so this column uses an int filter rather than a string
            // filter.
            children.Add(new ReportTreeNode(this, ReportHeadersEnum.ParentToolDatabaseID, false, 1F, new ReportIntFilter()));

            // Each of these nodes opens its own database connection through the request to read
            // its title.
            children.Add(new UserDefinedFieldNode(this, ReportHeadersEnum.ParentToolUser01New, false, request));
            children.Add(new UserDefinedFieldNode(this, ReportHeadersEnum.ParentToolUser02New, false, request));

            children.Add(new ReportTreeNode(this, ReportHeadersEnum.ParentToolTag, false, 1F, new ReportStringFilter()));
            children.Add(new ReportTreeNode(this, ReportHeadersEnum.ParentToolLocation, false, 1F, new ReportStringFilter()));

            Children = children;
        }
        ToolParentNode() {

        }

        /// <summary>
        /// The INNER JOINs drop any link whose parent tool or master tool row is missing. The LEFT
        /// JOINs keep links that have no tag, generic location or top parent, and fill those
        /// columns with NULL. A parent with several tag rows produces one row per tag for the same
        /// child.
        /// </summary>
        public static string ToolParentQuery = @"
SELECT
	tpc.ChildId AS ChildId,
    topParentPocket.Drawer AS Drawer,
    pmt.PartNumber AS ParentPartNumber,
    pmt.Description AS ParentDescription,
    pt.CustomerID AS ParentCustomerID,
    pt.SerialNumber AS ParentSerialNumber,
    pt.ID AS ParentToolID,
    pt.User01 AS ParentUser01New,
    pt.User02 AS ParentUser02New,
    ptag.tag AS ParentTag,
    lg.Name AS ParentLocation
FROM ToolsParentChild AS tpc
INNER JOIN Tools as pt ON tpc.ParentId = pt.ID
INNER JOIN MasterTools AS pmt ON pt.MasterToolID = pmt.ID
LEFT JOIN Tags as ptag ON pt.ID = ptag.ToolID
LEFT JOIN LocationGenerics as lg ON tpc.LocationGenericsID = lg.ID
LEFT JOIN Tools as topParent ON tpc.TopParentID = topParent.ID
LEFT JOIN Pockets as topParentPocket ON topParentPocket.ID = topParent.PocketID";


    	
        /// <summary>
        /// The select list and joins match ToolParentQuery, with each value selected a second time
        /// under a GroupBy alias. Rows are therefore duplicated per tag in the same way.
        /// </summary>
        public static string ToolParentWithGroupByQuery = @"
SELECT
	tpc.ChildId AS ChildId,
    topParentPocket.Drawer AS Drawer,
    pmt.PartNumber AS ParentPartNumber,
    pmt.Description AS ParentDescription,
    pt.CustomerID AS ParentCustomerID,
    pt.SerialNumber AS ParentSerialNumber,
    pt.ID AS ParentToolID,
    pt.User01 AS ParentUser01New,
    pt.User02 AS ParentUser02New,
    ptag.tag AS ParentTag,
    lg.Name AS ParentLocation,
    
    pmt.PartNumber AS GroupByParentToolPartNumber,
    pmt.Description AS GroupByParentToolDescription,
    pt.CustomerID AS GroupByParentToolCustomerID,
    pt.SerialNumber AS GroupByParentSerialNumber,
    pt.ID AS GroupByParentToolID,
    pt.User01 AS GroupByParentUser01,
    pt.User02 AS GroupByParentUser02,
    ptag.tag AS GroupByParentTag,
    lg.Name AS GroupByParentChildLocation
FROM ToolsParentChild AS tpc
INNER JOIN Tools as pt ON tpc.ParentId = pt.ID
INNER JOIN MasterTools AS pmt ON pt.MasterToolID = pmt.ID
LEFT JOIN Tags as ptag ON pt.ID = ptag.ToolID
LEFT JOIN LocationGenerics as lg ON tpc.LocationGenericsID = lg.ID
LEFT JOIN Tools as topParent ON tpc.TopParentID = topParent.ID
LEFT JOIN Pockets as topParentPocket ON topParentPocket.ID = topParent.PocketID
";



    }
}
