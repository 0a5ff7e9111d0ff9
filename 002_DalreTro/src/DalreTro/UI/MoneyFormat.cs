/*
 * Formats a money amount by delegating entirely to C.GetMoneyFormat.
 */
namespace DalreTro.UI
{
    using com.zalrenix.dalretro.util;

    public static class MoneyFormat
    {
        public static string toMillionFormat(double money)
        {
            return C.GetMoneyFormat(money);
        }
    }
}
