/*
 * Model named M_StartUIModel with three ready bytes, indexes 0–2, all initially zero.
 */
using UnityEngine;
using LinksKernel.Network;

namespace LanbeLia
{
    public class HNStartUIModel : HNModel
    {
        public override string Name
        {
            get { return "M_StartUIModel"; }
        }
        
        public byte[] isReadys = new byte[3];
    }
    
}
