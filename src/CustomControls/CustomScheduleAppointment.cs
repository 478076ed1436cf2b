/*
 * Syncfusion schedule appointment that also carries a Schedule response model object.
 */
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using Syncfusion.SfSchedule.XForms;
using Xamarin.Forms;

namespace ZendaDex.Core.CustomControls
{
    public class CustomScheduleAppointment : ScheduleAppointment
    {
        public Schedule Schedule { get; set; }
    }
}
