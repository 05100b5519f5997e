/*
 * Singleton holding the payment types offered: the private constructor registers weiXinPay, aliPay
 * and cardPay, and IsAvaible checks list membership.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Tools;
using ClientPlat;
using UnityEngine.UI;
using MiniJSON;

namespace HallUI
{
    public class PayConfig : HNSingleton<PayConfig> {
        public List<PayType> PayTypeAvaible = new List<PayType>();


        private PayConfig() {
            PayTypeAvaible.Add(PayType.weiXinPay);
            PayTypeAvaible.Add(PayType.aliPay);
            PayTypeAvaible.Add(PayType.cardPay);
        }

        public bool IsAvaible(PayType type) {
            return PayTypeAvaible.Contains(type);
        }
    }
}
