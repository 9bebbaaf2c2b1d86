/*
 * Defines the tool storage location column group and builds the SQL that labels each location with
 * a path of names. The constructor adds three string-filtered children: name, type and number.
 * StorageLocationNamesQuery returns one row per location ID with a slash-separated path. The path
 * starts at the nearest ancestor that passes the storage location-type filter, or at the root
 * location, and runs down to the location itself.
 */
using System;
using System.Runtime.Serialization;
using ToolControlDatabase.Update;
using ToolControlOperations.EventLog;
using ToolControlDatabase;
using ToolControlSystem.Enums;
using ToolControlSystem.LocalizedText;
using ToolControlSystem;
using ToolControlSystem.Wcf;

namespace ToolControlReports.Nodes {
    [DataContract]
    public class ToolLocationNode : ReportTreeNode {
        /// <summary>
        /// Both optional parameters let a caller create the group selected and with no filter. Only
        /// the name child starts selected.
        /// </summary>
        public ToolLocationNode(ReportTreeNode parent, bool isSelected = true, ReportFilterInfo filterInfo = null) : base(parent, ReportHeadersEnum.ToolStorageLocation, isSelected, 0F, filterInfo) {
            ObservableCollectionRange<ReportTreeNode> children = new ObservableCollectionRange<ReportTreeNode>();

            children.Add(new ReportTreeNode(this, ReportHeadersEnum.ToolStorageLocationName, true, 2F, new ReportStringFilter()));
            children.Add(new ReportTreeNode(this, ReportHeadersEnum.ToolStorageLocationType, false, 1F, new ReportStringFilter()));
            children.Add(new ReportTreeNode(this, ReportHeadersEnum.ToolStorageLocationNumber, false, 2F, new ReportStringFilter()));

            Children = children;
        }
        ToolLocationNode() {
            
        }
        /// <summary>
        /// Returns the SQL text for the active SQL engine. Any engine other than MSSQL or SQLite
        /// throws NotImplementedException.
        /// </summary>
        public static string StorageLocationNamesQuery() {
            switch (DalFactory.SQLEngine) {
                case DalFactory.SQLEngineType.MSSQL:
                    // The devDepth subquery takes the smallest closure depth of any qualifying
                    // ancestor, which is the nearest one. The outer rows keep ancestors up to that
                    // depth, ordered from the deepest down. FOR XML PATH joins the names, and
                    // STUFF removes the leading slash. For example, take Root > Cabinet > Drawer
                    // where only Cabinet qualifies. If closure rows use depth 0 for a location
                    // itself, Drawer gets min depth 1 and the path "Cabinet/Drawer". A location
                    // with no qualifying ancestor or root row gets a null path.
                    return string.Format(@"
SELECT pathGet.locID, pathGet.thePath
FROM
    (SELECT innerLoc.ID as locID, 
        thePath = STUFF(
            (SELECT '/' + loc.Name
            FROM LocationsClosure tree
            INNER JOIN(
                SELECT MIN(lc.Depth) as Depth, lc.Descendant
                FROM LocationsClosure as lc
                INNER JOIN Locations as aLoc on aLoc.ID = lc.Ancestor
                WHERE {0}
                OR aLoc.ID = {1}
                GROUP BY lc.Descendant
            ) as devDepth on devDepth.Descendant = innerLoc.ID
            INNER JOIN Locations AS loc ON Id = tree.Ancestor
            WHERE tree.Descendant = innerLoc.ID AND tree.Depth <= devDepth.Depth
            ORDER BY tree.Depth DESC
            FOR XML PATH('')
            )
        , 1, 1, '')
        FROM Locations innerLoc
        GROUP BY innerLoc.ID) AS pathGet
"
                        , LocationTreeDb.GenerateToolStorageQueryFilterLocationTypes("aLoc")
                        , EventLog.ROOT_LOCATION_ID
                    );
                case DalFactory.SQLEngineType.SQLite:
                    // SQLite version of the same query. GROUP_CONCAT with '/' joins the names
                    // gathered by the ordered inner subquery.
                    return string.Format(@"
    SELECT 
        outerLoc.ID as locID, 
        (
            SELECT GROUP_CONCAT(theName, '/')
            FROM (
                SELECT innerLoc.Name as theName
                FROM LocationsClosure tree
                INNER JOIN(
                    SELECT MIN(lc.Depth) as Depth, lc.Descendant
                    FROM LocationsClosure as lc
                    INNER JOIN Locations as aLoc on aLoc.ID = lc.Ancestor
                    WHERE {0}
                    OR aLoc.ID = {1}
                    GROUP BY lc.Descendant
                ) as devDepth on devDepth.Descendant = outerLoc.ID
                INNER JOIN Locations AS innerLoc ON Id = tree.Ancestor
                WHERE tree.Descendant = outerLoc.ID AND tree.Depth <= devDepth.Depth
                ORDER BY tree.Depth DESC
            )
        ) as thePath
        FROM Locations outerLoc
        GROUP BY outerLoc.ID
", LocationTreeDb.GenerateToolStorageQueryFilterLocationTypes("aLoc"), EventLog.ROOT_LOCATION_ID);
                default:
                    throw new NotImplementedException();
            }
        }
    }
}
