/*
 * A generic BaseViewCell subclass whose constructor adds nothing to the base.
 */
using ZendaDex.Core.Extensions;
using Xamarin.Forms;

namespace ZendaDex.Core.Controls
{
    public class BaseViewCellModel<VM> : BaseViewCell
    {
        public BaseViewCellModel()
        {
        }
    }
}
