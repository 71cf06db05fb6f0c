using System;
using System.Windows;
using System.Windows.Controls;
using ManagedInterfaces;

namespace TormeraGUI
{
    // The "limit the current job" dialog, in its plainest form: the job types, their values and, for
    // the at-clock type, the minutes.
    public class JobDialog : Window
    {
        public JobDialog(IJobLimitBussinessLogic bussinessLogic)
        {
            IJobLimitDataModel model = bussinessLogic.getJobLimitDataModel();
            Title = "Job";
            SizeToContent = SizeToContent.WidthAndHeight;
            var types = new ComboBox { ItemsSource = model.JobTypesDisplayList, DisplayMemberPath = "JobText", SelectedItem = model.CurrentJobTypeItem };
            var values = new ComboBox { DisplayMemberPath = "ItemText" };
            var minutes = new ComboBox { DisplayMemberPath = "ItemText" };
            // the lists of the current type, with the model's current items selected again
            Action showValues = () =>
            {
                values.ItemsSource = model.JobDataDisplayList;
                values.SelectedItem = model.CurrentJobDataItem;
                minutes.ItemsSource = model.JobDataMinutesList;
                minutes.SelectedItem = model.CurrentJobDataMinuteItem;
                minutes.Visibility = model.JobDataMinutesList != null ? Visibility.Visible : Visibility.Collapsed;
            };
            showValues();
            types.SelectionChanged += (s, e) => { model.CurrentJobTypeItem = (JobLimit.IJobItemType)types.SelectedItem; showValues(); };
            // a swapped list clears the selection first; that is no choice of the user
            values.SelectionChanged += (s, e) => { if (values.SelectedItem != null) model.CurrentJobDataItem = (JobLimit.IJobItemData)values.SelectedItem; };
            minutes.SelectionChanged += (s, e) => { if (minutes.SelectedItem != null) model.CurrentJobDataMinuteItem = (JobLimit.IJobItemData)minutes.SelectedItem; };
            var ok = new Button { Content = "OK", IsDefault = true };
            ok.Click += (s, e) => { bussinessLogic.StartJobLimit(); DialogResult = true; };
            var panel = new StackPanel();
            panel.Children.Add(types);
            panel.Children.Add(values);
            panel.Children.Add(minutes);
            panel.Children.Add(ok);
            Content = panel;
        }
    }
}
