/*
 * Declares an empty singleton class with only a default constructor.
 */
using Common;
using Tools;

namespace ClientPlat
{
    public class MnyExLogic : HNSingleton<BankLogic>
    {
        public MnyExLogic()
        {
        }
    }
}
