/*
 * Edits a list of named report queries, where each row holds an ID, a NAME and the SQL to run, and
 * that SQL's result must have NAME and VALUE columns. Query loads every row into Data, which the
 * view binds together with Row and SelectedIndex. Create adds an unsaved row at the top, Save
 * sends it to the add or update endpoint depending on whether ID is null, and Delete removes it.
 * Run executes the selected row's SQL into Result, and each command only forwards to one of these
 * methods.
 */
using Common;
using Common.Utils;
using DataAccess;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using Newtonsoft.Json;
using Report.Data;
using System;
using System.Data;
using System.Linq;
using System.Windows;

namespace Report.ViewModels
{
	public class ReportDictionaryViewModel : NotificationObject
	{
		private int _selectedIndex;
		public DelegateCommand QueryCommand { get; private set; }
		public DelegateCommand SelectedCommand { get; private set; }
		public DelegateCommand CreateCommand { get; private set; }
		public DelegateCommand SaveCommand { get; private set; }
		public DelegateCommand DeleteCommand { get; private set; }
		public DelegateCommand RefreshCommand { get; private set; }
		public DelegateCommand RunCommand { get; private set; }

		public int SelectedIndex
		{
			get
			{
				return _selectedIndex;
			}
			set 
			{
				_selectedIndex = value;
				RaisePropertyChanged("SelectedIndex");
			}
		}
		private DataTable ReportDataTable { get; set; }
		private DataTable ReportVariableDataTable { get; set; }

		private DataTable _data;
		public DataTable Data
		{
			get => this._data;
			set 
			{
				   this._data = value;
				   RaisePropertyChanged("Data");
			}
		}

		private DataTable _result;
		public DataTable Result
		{
			get => this._result;
			set
			{
				this._result = value;
				RaisePropertyChanged("Result");
			}
		}

		private DataRowView _row;
		public DataRowView Row
		{
			get => this._row;
			set
			{
				this._row = value;
				RaisePropertyChanged("Row");
			}
		}

		public ReportDictionaryViewModel()
		{
			this.QueryCommand = new DelegateCommand(Query);
			this.SelectedCommand = new DelegateCommand(Selected);
			this.CreateCommand = new DelegateCommand(Create);
			this.SaveCommand = new DelegateCommand(Save);
			this.DeleteCommand = new DelegateCommand(Delete);
			this.RefreshCommand = new DelegateCommand(Refresh);
			this.RunCommand = new DelegateCommand(Run);
		}

		public void Query()
		{
			// Old rows are cleared before Data is replaced, and Result is cleared too, so output
			// from a previously selected query does not stay on screen.
			if (this.Data != null)
			{
				this.Data.Rows.Clear();
			}
			if (this.Result != null)
			{
				this.Result.Rows.Clear();
			}
			var sql=@"select t.id,t.name,t.sql from t_report_dictionary t";
			this.Data = DataRequest.Query(sql);
		}
		/// <summary>
		/// Changing the selection drops the previous query's output but does not run the new one;
		/// Run must be invoked explicitly.
		/// </summary>
		public void Selected()
		{
			if (this.Result != null)
			{
				this.Result.Rows.Clear();
			}
		}

		public void Run()
		{
			if(this.Row != null)
			{
				if (this.Result != null)
				{
					this.Result.Rows.Clear();
				}
				// A null or empty SQL leaves Result cleared without running anything.
				var sql=Converter.Convert<string>(this.Row["SQL"]);
				if (!string.IsNullOrEmpty(sql))
				{
					var result=DataRequest.Query(sql);
					// A result missing either required column is shown as an error and discarded,
					// so Result keeps only its cleared rows from above.
					if (result.Columns.IndexOf("NAME")<0)
					{
						MessageBox.Show("Column 'name' require");
						return;
					}
					if (result.Columns.IndexOf("VALUE")<0)
					{
						MessageBox.Show("Column 'value' require");
						return;
					}
					this.Result=result;
				}
			}
		}

		public void Save()
		{
			if(this.Row == null)
			{
				MessageBox.Show(Language.Get("Lang.PleaseSelectedOne"));
				return;
			}
			var data=new{
				id=Converter.Convert<int?>(this.Row["ID"]),
				name=Converter.Convert<string>(this.Row["NAME"]),
				sql=Converter.Convert<string>(this.Row["SQL"])
			};
			if (string.IsNullOrEmpty(data.name))
			{
				MessageBox.Show(Language.Get("Lang.Alert.Required", "Lang.Name"));
				return;
			}
			var json=JsonConvert.SerializeObject(data);
			// A null ID marks a row that Create inserted and that was never saved.
			if (data.id == null)
			{
				var result=DataRequest.Post<int?>("/report/dictionary/add", json, 300000);
				if (result.Status=="success")
				{
					Toast.Show(Language.Get("Lang.SaveSuccess"));
					// The ID returned by add is written back into the row, so the next Save of the
					// same row goes to update instead of add.
					try
					{
						this.Row.Row["ID"]=result.Data;
						this.Row.Row["NAME"]=data.name;
						this.Row.Row["SQL"]=data.sql;
					}
					catch (Exception)
					{
						// If the row cannot be updated in place, the whole list is reloaded from
						// the server instead.
						Query();
					}
				}
				else
				{
					MessageBox.Show(Language.Get("Lang.SaveFailed") + " " + result.Message);
				}
			}
			else
			{
				var result=DataRequest.Post<int?>("/report/dictionary/update", json, 300000);
				if(result.Status=="success")
				{
					Toast.Show(Language.Get("Lang.SaveSuccess"));
					try
					{
						this.Row.Row["NAME"]=data.name;
						this.Row.Row["SQL"]=data.sql;
					}
					catch (Exception)
					{
						Query();
					}
				}
				else
				{
					MessageBox.Show(Language.Get("Lang.SaveFailed") +" " + result.Message);
				}
			}
		}

		public void Create()
		{
			// Data must already be loaded by Query, because NewRow is called on it directly.
			var row = this.Data.NewRow();
			row["NAME"]=Language.Get("Lang.NewItem");
			this.Data.Rows.InsertAt(row, 0);
			// Moving the selection to index 0 makes the new row current, so Save or Delete act on
			// it next.
			this.SelectedIndex=0;
		}

		public void Delete()
		{
			if(this.Row == null)
			{
				return;
			}
			var id=Converter.Convert<int?>(this.Row["ID"]);
			// A row that was never saved exists only locally, so it is removed without
			// confirmation or a server call.
			if (id == null)
			{
				this.Data.Rows.Remove(this.Row.Row);
				return;
			}
			var result=MessageBox.Show(Language.Get("Lang.Tips.ConfirmDelete"), Language.Get("Lang.Title.Alert"), MessageBoxButton.OKCancel, MessageBoxImage.Question);
			if (result==MessageBoxResult.OK)
			{
				var request=new{id=Converter.Convert<int?>(this.Row["ID"])};
				var json=JsonConvert.SerializeObject(request);
				var response=DataRequest.Post<int?>("/report/dictionary/delete", json, 300000);
				if(response.Status=="success")
				{
					Toast.Show(Language.Get("Lang.DeleteSuccess"));
					// The list is reloaded after a delete instead of removing the row locally.
					Query();
				}
				else
				{
					MessageBox.Show(Language.Get("Lang.DeleteFailed") +" " + response.Message);
				}
			}
		}

		public void Refresh()
		{
			this.Query();
		}
	}
}
