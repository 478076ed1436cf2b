namespace ZendaDex.Core.Extensions
{
    /// <summary>
    /// Money amounts as text. ToMoney gives the bare amount with two decimals ("19.99"), for
    /// callers that put their own "$ " in front; ToMoneyString gives the amount in the current
    /// culture's currency format ("$19.99"), as ToString("C2") does.
    /// </summary>
    public static class MoneyExtensions
    {
        public static string ToMoney(this double amount)
        {
            return amount.ToString("0.00");
        }

        public static string ToMoney(this decimal amount)
        {
            return amount.ToString("0.00");
        }

        public static string ToMoneyString(this double amount)
        {
            return amount.ToString("C2");
        }

        public static string ToMoneyString(this decimal amount)
        {
            return amount.ToString("C2");
        }
    }
}
