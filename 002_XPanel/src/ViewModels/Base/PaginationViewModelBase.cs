/*
 * Holds a full item list and exposes one page of it at a time as an observable collection for WPF
 * binding, with commands to step forward, step back or refresh the current page. The page count
 * comes from TotalCount and PageSize, and the visible slice comes from CurrentPage and
 * CurrentPageSize. UpdatePageView rebuilds PageItems from these values each time the page moves.
 * Callers fill TotalItems and TotalCount, and setting PageSize then recomputes the page count and
 * refreshes the view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using System.Collections.ObjectModel;
using System.Windows.Threading;
using JALRINIX.UI.Base;
using JALRINIX.UI.Generic;
using Rhino;

namespace XPanel.ViewModels.Base
{
    public class PaginationViewModelBase<T> : NotifyBase
    {
        public int CurrentPage
        {
            get => currentPage;
            set
            {
                // An out-of-range page falls back to the first page instead of being clamped. With
                // TotalPage 3, setting 4 or 0 gives page 1, and while TotalPage is 0 every value
                // becomes 1.
                if (value > TotalPage || value < 1)
                {
                    value = 1;
                }

                currentPage = value;
                SetProperty(value, ref currentPage);
                OnPropertyChanged(nameof(HasNextPage));
                OnPropertyChanged(nameof(HasPreviousPage));
            }
        }

        private int currentPage = 1;

        public int CurrentPageSize { get; set; } = 15;

        public bool HasNextPage
        {
            get => TotalPage > CurrentPage;
        }

        public bool HasPreviousPage
        {
            get => CurrentPage != 1;
        }

        private int totalPage = 0;
        public int TotalPage
        {
            get => totalPage;
            set => SetProperty(value, ref totalPage);
        }

        private int totalCount = 0;
        public int TotalCount
        {
            get => totalCount;
            set => SetProperty(value, ref totalCount);
        }

        private int pageSize = 50;
        public int PageSize
        {
            get => pageSize;
            set
            {
                SetProperty(value, ref pageSize);
                // With TotalCount 100 and PageSize 30, this gives ceil(3.33) = 4 pages. A PageSize
                // of 0 makes the quotient infinite, and Convert.ToInt32 then throws an
                // OverflowException.
                TotalPage = Convert.ToInt32(Math.Ceiling((TotalCount * 1.0) / PageSize));
                CurrentPageSize = CurrentPage < TotalPage ? PageSize : TotalCount;
                OnPropertyChanged(nameof(TotalPage));
                OnPropertyChanged(nameof(CurrentPageSize));
                OnPropertyChanged(nameof(HasPreviousPage));
                OnPropertyChanged(nameof(HasNextPage));

                UpdatePageView();
            }
        }

        public List<T> TotalItems { get; set; } = new List<T>();

        private ObservableCollection<T> pageItems = new ObservableCollection<T>();
        public ObservableCollection<T> PageItems
        {
            get => pageItems;
            set => SetProperty(value, ref pageItems);
        }

        #region Command
        public ICommand GoToNextPageCommand { get; set; } = null;

        public ICommand GoToPreviousPageCommand { get; set; } = null;

        public ICommand GoToTargetPageCommand { get; set; } = null;
        #endregion

        public PaginationViewModelBase()
        {
            GoToPreviousPageCommand = new RelayCommand(GoToPreviousPageMethod);
            GoToNextPageCommand = new RelayCommand(GoToNextPageMethod);
            GoToTargetPageCommand = new RelayCommand(GoToTargetPageMethod);
            OnPropertyChanged(nameof(PageSize));
        }

        /// <summary>
        /// Refreshes the view for whatever CurrentPage already holds. The command parameter is not
        /// read.
        /// </summary>
        private void GoToTargetPageMethod(object param)
        {
            UpdatePageView();
            OnPropertyChanged(nameof(CurrentPageSize));
            OnPropertyChanged(nameof(HasPreviousPage));
            OnPropertyChanged(nameof(HasNextPage));
        }

        /// <summary>
        /// Raises change notifications for the paging values without recomputing them. Derived
        /// classes can override it to reload their items.
        /// </summary>
        public virtual void UpdateItemSource()
        {

            OnPropertyChanged(nameof(CurrentPageSize));
            OnPropertyChanged(nameof(TotalPage));
            OnPropertyChanged(nameof(TotalCount));
            OnPropertyChanged(nameof(HasPreviousPage));
            OnPropertyChanged(nameof(HasNextPage));
        }

        private void GoToPreviousPageMethod(object param)
        {
            // From page 1 this asks for page 0, which the CurrentPage setter turns back into 1.
            CurrentPage -= 1;
            CurrentPageSize = PageSize;
            UpdatePageView();
            OnPropertyChanged(nameof(HasPreviousPage));
            OnPropertyChanged(nameof(CurrentPageSize));
        }

        private void GoToNextPageMethod(object param)
        {
            CurrentPage += 1;
            // With 40 items and PageSize 15, moving to page 3 gives 3*15 = 45 > 40, so that page
            // takes 40 - 30 = 10 items. Earlier pages take a full 15.
            CurrentPageSize = CurrentPage * PageSize > TotalItems.Count ? TotalItems.Count - (CurrentPage - 1) * PageSize : PageSize;

            UpdatePageView();
            OnPropertyChanged(nameof(HasNextPage));
            OnPropertyChanged(nameof(CurrentPageSize));
        }

        public virtual void UpdatePageView()
        {
            // On page 2 with PageSize 15, this skips the first 15 items and takes up to
            // CurrentPageSize of the rest. A new collection is assigned to PageItems instead of
            // editing the existing one.
            var x = TotalItems.Skip(PageSize * (CurrentPage - 1)).Take(CurrentPageSize).ToList();
            PageItems = new ObservableCollection<T>(x);
        }
    }
}
