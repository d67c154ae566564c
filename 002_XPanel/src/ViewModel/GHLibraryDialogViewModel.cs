/*
 * Pages through the remote Grasshopper library list. The constructor wires up search and starts
 * the first fetch on the thread pool through Reflesh. UpdatePageView posts the current page size,
 * page number and filter to the list endpoint. It copies the totals and items into the pagination
 * state inherited from the base class, then calls UpdateItemSource. IsLoading is true while a
 * request is in flight and is reset in finally, even when the request fails.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using JALRINIX.UI.Generic;
using Rhino.UI;
using XPanel.Resources.Langs;
using XPanel.ViewModels.Base;
using XPanel.Web;
using XPanel.Web.Data;

namespace XPanel.ViewModel
{
    public class GHLibraryDialogViewModel : PaginationViewModelBase<GrasshopperItem>
    {
        private readonly string baseUrl = $"{Properties.Settings.Default.baseUrl}/grasshopper/client/list";

        public bool IsLoading { get => isLoading; set => SetProperty(value, ref isLoading); }
        public string Filter { get => filter; set => SetProperty(value, ref filter); }
        private bool isLoading = false;
        private string filter = "";
        public ICommand SearchCommand { get; set; }
        public GHLibraryDialogViewModel()
        {
            SearchCommand = new RelayCommand(SearchMethod);
            Reflesh();
        }

        private void SearchMethod(object obj)
        {
            // A blank or whitespace filter does nothing. Otherwise the search restarts at page 1
            // and fetches on the calling thread.
            if (Filter.Trim() != "")
            {
                CurrentPage = 1;
                UpdatePageView();
            }
        }

        public void Reflesh()
        {
            System.Threading.Tasks.Task.Run(() =>
            {
                UpdatePageView();
            });
        }

        public override void UpdatePageView()
        {
            try
            {
                IsLoading = true;
                var res = HDWebClient.Instance.SendRequest(new Request() { PageSize = PageSize, CurrentPage = CurrentPage, Filter = Filter }, new Uri(baseUrl));
                TotalPage = res.Body.TotalPage;
                TotalCount = res.Body.TotalNum;
                CurrentPageSize = res.Body.Items.Count;
                PageItems = new ObservableCollection<GrasshopperItem>(res.Body.Items);
                UpdateItemSource();
            }
            catch (Exception ex)
            {
                Dialogs.ShowMessage(ex.Message, Language.Message);
            }
            finally
            {
                IsLoading = false;
            }
        }
    }
}
