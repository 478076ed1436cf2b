/*
 * Exposes a single settable flag, PopToRoot, for print screens.
 */
namespace ZendaDex.Core.Interfaces
{
    public interface IPrintService
    {
        bool PopToRoot { get; set; }
    }
}
