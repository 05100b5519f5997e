/*
 * Model named M_Test holding one int field, abc, initialized to 100.
 */
using UnityEngine;
using LinksKernel.Network;

namespace LanbeLia
{
    public class HNtestModel : HNModel
    {
        public override string Name
        {
            get { return "M_Test"; }
        }

        public int abc = 100;
    }
}
