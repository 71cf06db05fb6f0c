using System.Windows;
using System.Windows.Controls;
using ManagedInterfaces;

namespace TormeraGUI
{
    // The "limit the current job" dialog, in its plainest form: the job types and their values.
    public class JobDialog : Window
    {
        public JobDialog(IJobLimitBussinessLogic bussinessLogic)
        {
            IJobLimitDataModel model = bussinessLogic.getJobLimitDataModel();
            Title = "Job";
            SizeToContent = SizeToContent.WidthAndHeight;
            var types = new ComboBox { ItemsSource = model.JobTypesDisplayList, DisplayMemberPath = "JobText", SelectedItem = model.CurrentJobTypeItem };
            var values = new ComboBox { ItemsSource = model.JobDataDisplayList, DisplayMemberPath = "ItemText", SelectedItem = model.CurrentJobDataItem };
            types.SelectionChanged += (s, e) => { model.CurrentJobTypeItem = (JobLimit.IJobItemType)types.SelectedItem; values.ItemsSource = model.JobDataDisplayList; };
            values.SelectionChanged += (s, e) => model.CurrentJobDataItem = (JobLimit.IJobItemData)values.SelectedItem;
            var ok = new Button { Content = "OK", IsDefault = true };
            ok.Click += (s, e) => { bussinessLogic.StartJobLimit(); DialogResult = true; };
            var panel = new StackPanel();
            panel.Children.Add(types);
            panel.Children.Add(values);
            panel.Children.Add(ok);
            Content = panel;
        }
    }
}
