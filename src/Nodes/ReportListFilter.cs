/*
 * Backs a report column filter where the user picks values from a list. The constructor or
 * RefreshSelectedItemsList loads candidate items for FilterColumn from enums or database getters,
 * then builds sorted collection views on the UI thread. Typing in FilterText restarts a one-second
 * timer whose expiry refreshes ListItems, and ReportListBoxFilter then hides items whose text
 * lacks the typed text. The toggle commands move items into or out of SelectedItems and report
 * through OnIsChangedCallback. GetSqlFilterString and GetFilterParameters turn the selection into
 * OR-joined id comparisons whose parameter names share a base name and index, so both must get the
 * same base name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using System.Windows.Data;
using System.Windows.Input;
using Common;
using Common.Timers;
using ToolControlDatabase;
using ToolControlDatabase.Getters;
using ToolControlDatabase.Update;
using ToolControlSystem;
using ToolControlSystem.Enums;
using ToolControlSystem.LocalizedText;
using ToolControlSystem.Wcf;

namespace ToolControlReports.Nodes
{
	[DataContract]
	public class ReportListFilter : ReportFilterInfo, INotifyPropertyChanged
	{
		#region Backing Fields
		/// <summary>
		/// Created lazily by the FilterText setter and disposed and nulled by its own expiry
		/// callback, so null means no debounce is pending.
		/// </summary>
		OneShotTimer mFilterDelayTimer;
		// Static, since deserialization runs no field initializers before it sets FilterText.
		static readonly object sFilterDelayTimerLock = new object();
		/// <summary>
		/// Candidate values from GetFilterItems; RefreshSelectedItemsList replaces this field
		/// directly, bypassing the Items setter and its notification.
		/// </summary>
		ObservableCollectionRange<ReportFilterItem> mItems;
		/// <summary>
		/// Default view over mItems that carries the text filter and the DisplayName sort; it is
		/// the view the debounce timer refreshes.
		/// </summary>
		ICollectionView mListItems;
		/// <summary>
		/// The user's chosen values, serialized with the filter; their ids, not their display
		/// names, become the SQL parameter values.
		/// </summary>
		ObservableCollectionRange<ReportFilterItem> mSelectedItems;
		ICollectionView mListSelectedItems;
		string mFilterText;
		bool mShowPopUp;
		#endregion

		public ObservableCollectionRange<ReportFilterItem> Items
		{
			get { return mItems; }
			set
			{
				if (value != mItems)
				{
					mItems = value;
					OnPropertyChanged();
				}
			}
		}

		public ICollectionView ListItems
		{
			get { return mListItems; }
			set
			{
				if (value != mListItems)
				{
					mListItems = value;
					OnPropertyChanged();
				}
			}
		}

		[DataMember]
		public ObservableCollectionRange<ReportFilterItem> SelectedItems
		{
			get { return mSelectedItems; }
			set
			{
				if (value != mSelectedItems)
				{
					mSelectedItems = value;
					OnPropertyChanged();
				}
			}
		}

		public ICollectionView ListSelectedItems
		{
			get { return mListSelectedItems; }
			set
			{
				if (value != mListSelectedItems)
				{
					mListSelectedItems = value;
					OnPropertyChanged();
				}
			}
		}

		/// <summary>
		/// Serialized, so deserialization also sets it and starts the timer while ListItems is
		/// still null, which the expiry handler tolerates.
		/// </summary>
		[DataMember]
		public string FilterText
		{
			get { return mFilterText; }
			// Unlike the other setters there is no equality check, so assigning the same text,
			// such as the empty string from ToggleItem or ClearFilter, still notifies and restarts
			// the timer.
			set
			{
				mFilterText = value;
				OnPropertyChanged();
				// Each keystroke restarts the 1000 ms one-shot timer, so the list refreshes only
				// after typing pauses. The lock keeps the expiring timer from being disposed
				// between the check and the Start, whichever thread sets the text.
				lock (sFilterDelayTimerLock)
				{
					if (mFilterDelayTimer == null)
						mFilterDelayTimer = new OneShotTimer(OnFilterDelayTimerExpired, 1000);
					mFilterDelayTimer.Start();
				}
			}
		}

		/// <summary>
		/// Selects the item source in GetFilterItems and, through SetupAlternateFilterColumnHeader,
		/// the id column compared in SQL.
		/// </summary>
		[DataMember]
		public ReportHeadersEnum FilterColumn { get; set; }

		/// <summary>
		/// Kept only as a serialized member; the error flag on Obsolete makes any code that reads
		/// or writes it fail to compile.
		/// </summary>
		[DataMember]
		[Obsolete("Maintain property for backwards compatibility of serialization", true)]
		public ReportHeadersEnum FilterStringColumn { get; set; }
		
		/// <summary>
		/// Drives the drop-down; both toggle paths and ClearFilter close it.
		/// </summary>
		[DataMember]
		public bool ShowPopUp
		{
			get { return mShowPopUp; }
			set
			{
				if (value != mShowPopUp)
				{
					mShowPopUp = value;
					OnPropertyChanged();
				}
			}
		}

		/// <summary>
		/// This is a timer to delay or debounce quickly typed keystrokes.
		/// This way entire words can be searched instead of each character of the word.
		/// </summary>
		void OnFilterDelayTimerExpired()
		{
			// The timer is disposed in its own callback and the field is cleared, so the next
			// FilterText set creates a fresh one. A text set meanwhile is still shown by the
			// refresh below.
			lock (sFilterDelayTimerLock)
			{
				mFilterDelayTimer.Dispose();
				mFilterDelayTimer = null;
			}
			
			// Read once into a local, so the null check and the refresh act on the same view.
			var icv = ListItems;
			if (icv == null)
				return; //Simply return b/c this can happen "OnClear" when FilterText is set to string.Empty default value, and this FilterText setter started a timer.

			// Refreshing the view makes it call ReportListBoxFilter again for every item with the
			// current FilterText.
			BaseThreadHelper.RefreshOnUIThread(icv, true);
		}

		/// <summary>
		/// Loads the candidates with a fresh empty selection, querying the database synchronously
		/// for the columns that need it.
		/// </summary>
		public ReportListFilter(ReportHeadersEnum filterColumn, WcfReportRequestData request)
		{
			FilterColumn = filterColumn;

			RefreshSelectedItemsList(request.DbConnectionString, true);
		}


		/// <summary>
		/// For deserialization
		/// </summary>
		private ReportListFilter()
		{
		}
		/// <summary>
		/// Runs on every refresh and recreates both commands; an instance built by the private
		/// constructor has no commands until RefreshSelectedItemsList runs.
		/// </summary>
		void SetupCommands()
		{
			ToggleItemCommand = new SimpleCommand
			{
				CanExecuteDelegate = x => ToggleItemCanExecute(),
				ExecuteDelegate = x => ToggleItemExecute(x),
			};

			ToggleSelectedItemCommand = new SimpleCommand
			{
				CanExecuteDelegate = x => ToggleItemCanExecute(),
				ExecuteDelegate = x => ToggleSelectedItemExecute(x),
			};
		}

		/// <summary>
		/// Builds the candidates for FilterColumn: enum members converted to text in the current UI
		/// culture, rows from a database getter, or a fixed False/True pair. Each database case
		/// opens its own connection and disposes it before mapping the rows. An unhandled column is
		/// logged and yields an empty list.
		/// </summary>
		IEnumerable<ReportFilterItem> GetFilterItems(DbConnectionStringBuilder dbConnectionString)
		{
			var retval = new List<ReportFilterItem>();
			switch (FilterColumn)
			{
				case ReportHeadersEnum.IssueBehavior:
				case ReportHeadersEnum.Status:
				case ReportHeadersEnum.MasterToolIssueBehavior:
					{
						var issueBehaviorConverter = TypeDescriptor.GetConverter(typeof(IssueBehavior));
						retval = new List<ReportFilterItem>();
						foreach (var value in Enum.GetValues(typeof(IssueBehavior)))
						{
							// The enum value cast to int becomes the Id later sent as the SQL
							// parameter.
							retval.Add(new ReportFilterItem((int)value, issueBehaviorConverter.ConvertToString(null, System.Globalization.CultureInfo.CurrentUICulture, value)));
						}
						break;
					}
				case ReportHeadersEnum.CheckedBy:
				case ReportHeadersEnum.DescriptionUpdatedBy:
				case ReportHeadersEnum.UpdatedBy:
				case ReportHeadersEnum.IssuedByName:
				case ReportHeadersEnum.ChangedByName:
				case ReportHeadersEnum.IssuedBy:
				case ReportHeadersEnum.ReturnedToName:
				case ReportHeadersEnum.EmployeeNumber:
				case ReportHeadersEnum.AffectedEmployeeNumber:
				case ReportHeadersEnum.ResponsibleTypeTkz:
				case ReportHeadersEnum.TipDestResponsibleTypeTkz:
				case ReportHeadersEnum.TIPOriginatorFullName:
				case ReportHeadersEnum.TIPResponsibleFullName:
				case ReportHeadersEnum.PersonalToolOwnerFullName:
				case ReportHeadersEnum.TOOL_STATUS_TRAVELER:
					{
						List<WcfEmployee> employees;
						using (var connection = DalFactory.GetDbConnection(dbConnectionString))
						{
							connection.Open();
							employees = new EmployeeDb(connection).GetListOfAll();
						}
						retval.AddRange(employees.Select(x => new ReportFilterItem { Id = x.Id, DisplayName = x.DisplayName }));
						break;
					}
				case ReportHeadersEnum.LogDetailsAction:
					{
						var logDetailsActionConverter = TypeDescriptor.GetConverter(typeof(ActionType));
						foreach (var value in Enum.GetValues(typeof(ActionType)))
						{
							retval.Add(new ReportFilterItem((int)value, logDetailsActionConverter.ConvertToString(null, System.Globalization.CultureInfo.CurrentUICulture, value)));
						}
						break;
					}
				case ReportHeadersEnum.MaintType:
					{
						List<WcfMaintenanceType> maintenanceTypes;
						using (var connection = DalFactory.GetDbConnection(dbConnectionString))
						{
							connection.Open();
							maintenanceTypes = new WcfMaintenanceTypeGetter(connection).GetAll();
						}
						retval.AddRange(maintenanceTypes.Select(x => new ReportFilterItem { Id = x.Id, DisplayName = x.DisplayName }));
						break;
					}
				case ReportHeadersEnum.CurrentState:
				case ReportHeadersEnum.ChangeType:
				{
					List<WcfStatusType> statusTypes;
					using (var connection = DalFactory.GetDbConnection(dbConnectionString))
					{
						connection.Open();
						statusTypes = new WcfStatusTypeGetter(connection).GetAll();
					}

					// ChangeType keeps only status types whose id, read as ToolStatuses, is a tool
					// process status; CurrentState keeps all of them.
					if (FilterColumn == ReportHeadersEnum.ChangeType)
					{
						retval.AddRange(statusTypes
							.Where(st => ((ToolStatuses)st.Id).IsToolProcessStatus())
							.Select(x => new ReportFilterItem { Id = x.Id, DisplayName = x.DisplayName }));
					}
					else
					{
						retval.AddRange(statusTypes.Select(x => new ReportFilterItem { Id = x.Id, DisplayName = x.DisplayName }));
					}
				}
					break;
				case ReportHeadersEnum.Checked:
				case ReportHeadersEnum.MaintOverdue:
				case ReportHeadersEnum.HasCheckpoint:
				case ReportHeadersEnum.IsReplaceable:
				case ReportHeadersEnum.CheckoutGroupOrder:
				{
					// These ids are sent as the integer parameter values, so selecting True
					// filters on 1.
					retval.Add(new ReportFilterItem { Id = 0, DisplayName = GUIStrings.False, });
					retval.Add(new ReportFilterItem { Id = 1, DisplayName = GUIStrings.True, });
					break;
				}
				case ReportHeadersEnum.IssuedToCurrentLocationName:
				case ReportHeadersEnum.LocationState:
				case ReportHeadersEnum.TOOL_STATUS_FROM_STATION:
				case ReportHeadersEnum.TOOL_STATUS_TO_STATION:
				{
					List<WcfLocation> locations;
					using (var connection = DalFactory.GetDbConnection(dbConnectionString))
					{
						connection.Open();
						// Only locations whose type is a device are offered.
						locations = new WcfLocationGetter(connection).GetAll().Where(x => x.LocationType.IsDevice()).ToList();
					}

					retval.AddRange(locations.Select(x => new ReportFilterItem { Id = x.Id, DisplayName = x.Name }));
					break;
				}
				default:
					Log.Write($"ReportListFilter got an unexpected column type: {FilterColumn}");
					break;
			}

			return retval;
		}

		/// <summary>
		/// The item query runs on the calling thread; only building the collections and views is
		/// launched on the UI thread. With recreateSelectedItems false the existing selection is
		/// kept and only a new view is wrapped around it.
		/// </summary>
		public void RefreshSelectedItemsList(DbConnectionStringBuilder dbConnectionString, bool recreateSelectedItems = false)
		{
			SetupCommands();

			var items = GetFilterItems(dbConnectionString).ToList();

			BaseThreadHelper.LaunchOnUIThreadWithExceptionsOnCallingThread(() =>
			{
				//Recreating these collection sources and views will cause an update
				mItems = new ObservableCollectionRange<ReportFilterItem>(items);
				mListItems = CollectionViewSource.GetDefaultView(mItems); //Setup the items list and the view around it
				// The delegate reads FilterText when the view evaluates it, so changing the text
				// alone changes nothing until the timer refreshes the view.
				mListItems.Filter = e => ReportListBoxFilter(e);
				// Sorting by the name "DisplayName" relies on that public property of
				// ReportFilterItem.
				ListItems.SortDescriptions.Add(new SortDescription("DisplayName", ListSortDirection.Ascending));
				if (recreateSelectedItems)
				{
					//On subsequent calls, we will pass in a SelectedItems variable as part of the query, so we do not want to reset it
					SelectedItems = new ObservableCollectionRange<ReportFilterItem>();
				}

				// Built after the optional reset, so the view wraps whichever SelectedItems
				// instance is current.
				ListSelectedItems = CollectionViewSource.GetDefaultView(mSelectedItems); //Setup the selected items list and the view around it
				ListSelectedItems.SortDescriptions.Add(new SortDescription("DisplayName", ListSortDirection.Ascending));
			});
		}

		/// <summary>
		/// Both toggle commands are always enabled.
		/// </summary>
		bool ToggleItemCanExecute()
		{
			return true;
		}

		/// <summary>
		/// Adds the clicked item unless one with the same Id is already selected; clicking an
		/// already selected item never removes it, and the callback always receives true because
		/// the selection cannot be empty here.
		/// </summary>
		void ToggleItemExecute(object o)
		{
			Log.Write("User Input");
			var item = o as ReportFilterItem;
			// Any parameter that is not a ReportFilterItem, null included, is ignored.
			if (item == null) return;

			Task.Run(() =>
			{
				//The ListBox has a list of items and a list of selected items.
				//If the item doesn't exist in the selected items list, add it to that list.
				if (!SelectedItems.Any(selected => selected.Id == item.Id))
				{
					SelectedItems.Add(item);
					BaseThreadHelper.RefreshOnUIThread(ListSelectedItems, true);
				}

				//else if exists, don't worry about removing it. Don't want this. Removal is handled elsewhere

				OnIsChangedCallback?.Invoke(true);

				// Clearing the text restarts the debounce, so the full list reappears about a
				// second later.
				FilterText = String.Empty;
				ShowPopUp = false;
			});
		}
		/// <summary>
		/// Same add-if-absent rule as ToggleItemExecute, but it runs synchronously on the caller's
		/// thread, and the callback is optional and receives the real non-empty state.
		/// </summary>
		public void ToggleItem(ReportFilterItem item, bool invokeCallback)
		{
			if (!SelectedItems.Any(selected => selected.Id == item.Id))
			{
				SelectedItems.Add(item);
				BaseThreadHelper.RefreshOnUIThread(ListSelectedItems, true);
			}

			if (invokeCallback)
				OnIsChangedCallback?.Invoke(SelectedItems.Count > 0);

			FilterText = string.Empty;
			ShowPopUp = false;
		}
		/// <summary>
		/// Removal uses Contains, which compares references because ReportFilterItem does not
		/// override Equals, so only the same instance that is in SelectedItems is removed. The
		/// callback gets false once the last item is gone.
		/// </summary>
		void ToggleSelectedItemExecute(object o)
		{
			Log.Write("User Input");
			var item = o as ReportFilterItem;
			if (item == null) return;

			Task.Run(() =>
			{
				if (SelectedItems.Contains(item))
				{
					SelectedItems.Remove(item);
					BaseThreadHelper.RefreshOnUIThread(ListSelectedItems, true);
				}

				OnIsChangedCallback?.Invoke(SelectedItems.Count > 0);

				ShowPopUp = false;
			});
		}
		public ICommand ToggleItemCommand { get; set; }
		public ICommand ToggleSelectedItemCommand { get; set; }

		/// <summary>
		/// Case-insensitive substring match on ToString, which is DisplayName; e.g. typing "jo"
		/// keeps "John" and "Major". An item with a null DisplayName is hidden whenever text is
		/// typed.
		/// </summary>
		bool ReportListBoxFilter(object item)
		{
			if (String.IsNullOrEmpty(FilterText))
			{
				return true;
			}

			return item.ToString().Contains(FilterText, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Human-readable summary, e.g. column "Status" with items A and B selected gives "Status =
		/// A, B"; with no selection it returns null.
		/// </summary>
		public override string GetFilterByString(string columnDisplayName)
		{
			if (SelectedItems.Count == 0) return null;
			return columnDisplayName + " = " + string.Join(", ", SelectedItems.Select(i => i.DisplayName));
		}

		/// <summary>
		/// Maps a name-bearing column to the column holding its numeric id, because the SQL
		/// compares ids; an unmapped column is compared on itself.
		/// </summary>
		private static ReportHeadersEnum SetupAlternateFilterColumnHeader(ReportHeadersEnum displayColumnName)
		{
			switch (displayColumnName)
			{
				case ReportHeadersEnum.ReturnedToName:
					return ReportHeadersEnum.ReturnedToNameId;
				case ReportHeadersEnum.IssuedToCurrentLocationName:
					return ReportHeadersEnum.IssuedToCurrentLocationId;
				case ReportHeadersEnum.ChangedByName:
					return ReportHeadersEnum.ChangedById;
				case ReportHeadersEnum.CheckedBy:
					return ReportHeadersEnum.CheckedById;
				case ReportHeadersEnum.DescriptionUpdatedBy:
					return ReportHeadersEnum.DescriptionUpdatedById;
				case ReportHeadersEnum.IssuedByName:
					return ReportHeadersEnum.IssuedById;
				case ReportHeadersEnum.UpdatedBy:
					return ReportHeadersEnum.UpdatedById;
				case ReportHeadersEnum.LogDetailsAction:
					return ReportHeadersEnum.LogDetailsActionId;
				case ReportHeadersEnum.MaintType:
					return ReportHeadersEnum.MaintTypeId;
				case ReportHeadersEnum.ChangeType:
				case ReportHeadersEnum.CurrentState:
					return ReportHeadersEnum.StatusChangeType;
				case ReportHeadersEnum.EmployeeNumber:
					return ReportHeadersEnum.EmployeeID;
				case ReportHeadersEnum.AffectedEmployeeNumber:
					return ReportHeadersEnum.AffectedEmployeeID;
				case ReportHeadersEnum.ResponsibleTypeTkz:
					return ReportHeadersEnum.ResponsibleEmployeeID;
				case ReportHeadersEnum.TipDestResponsibleTypeTkz:
					return ReportHeadersEnum.TipDestEmployeeID;
				case ReportHeadersEnum.TIPOriginatorFullName:
					return ReportHeadersEnum.TipOriginatorEmployeeID;
				case ReportHeadersEnum.TIPResponsibleFullName:
					return ReportHeadersEnum.TipResponsibleEmployeeID;
				case ReportHeadersEnum.PersonalToolOwnerFullName:
					return ReportHeadersEnum.PersonalToolOwnerID;
				default:
					return displayColumnName;
			}
		}

		public override string GetSqlFilterString(string sqlColumnName, string sqlParamBaseName, Dictionary<ReportHeadersEnum, string> columnStringsDictionary)
		{
			if (SelectedItems.Count == 0) return null;
			// Example: base name p and two selections give "(X = @p0 OR X = @p1)", where X is the
			// dictionary entry for the mapped column; a missing entry throws KeyNotFoundException.
			return $"({string.Join(" OR ", SelectedItems.Select((i, idx) => $"{columnStringsDictionary[SetupAlternateFilterColumnHeader(FilterColumn)]} = @{sqlParamBaseName}{idx}"))})";
		}

		public override List<DbParameter> GetFilterParameters(string sqlParamBaseName)
		{
			if (SelectedItems.Count == 0)
				return null;


			// Names and order match the indexes in GetSqlFilterString, and each value is an Int
			// holding the item's Id.
			return SelectedItems.Select((i, idx) => DalFactory.GetDbParameter($"@{sqlParamBaseName}{idx}", SqlDbType.Int, i.Id)).ToList();
		}

		/// <summary>
		/// Keeps the candidate list and its views; only the typed text, the selection and the popup
		/// state are reset.
		/// </summary>
		public override void ClearFilter()
		{
			FilterText = string.Empty;
			SelectedItems.Clear();
			ShowPopUp = false;
		}

		#region INotifyPropertyChanged Members
		/// <summary>
		/// The field target puts NonSerialized on the event's backing field, so subscribers are not
		/// serialized.
		/// </summary>
		[field: NonSerialized]
		public event PropertyChangedEventHandler PropertyChanged;

		protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
		#endregion
	}
	public static class StringExtensions
	{
		public static bool Contains(this String source, String toCheck, StringComparison comp)
		{
			// A null source gives false instead of throwing, because null?.IndexOf yields a null
			// int? and null >= 0 is false.
			return source?.IndexOf(toCheck, comp) >= 0;
		}
	}
	/// <summary>
	/// A value and label pair shown in both lists; without an Equals override equality is by
	/// reference, which is why the add paths match on Id.
	/// </summary>
	[DataContract]
	public class ReportFilterItem
	{
		string mDisplayName;
		int mId;

		public ReportFilterItem(int id, string displayName)
		{
			Id = id;
			DisplayName = displayName;
		}
		public ReportFilterItem() { }//De-serialize

		[DataMember]
		public string DisplayName
		{
			get { return mDisplayName; }
			set { mDisplayName = value; }
		}

		[DataMember]
		public int Id
		{
			get { return mId; }
			set { mId = value; }
		}

		/// <summary>
		/// ReportListBoxFilter matches against this text.
		/// </summary>
		public override string ToString()
		{
			return DisplayName;
		}
	}
}
