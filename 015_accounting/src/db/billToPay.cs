/*
 * Stores one bill to pay as a flat row: what was billed, by whom and for how much, plus four
 * groups of flag, time and user id that record stage 1 approval, stage 2 approval, payment and
 * disabling. Nothing here enforces an order between those steps, so any flag can be set on its
 * own.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking.Internal;

namespace accounting.db
{
    #pragma warning disable 1591

    public class billToPay
    {
        /// <summary>
        /// Every step starts unset with its who id at 0, and serviceNeedToPay starts at 0. The time
        /// fields keep default(DateTime), so read the flag, not the time, to tell whether a step
        /// happened.
        /// </summary>
        public billToPay()
        {
            customWhoAdded = 1;
            acceptStage1 = false;
            acceptStage1Who = 0;
            acceptStage2 = false;
            acceptStage2Who = 0;
            payed = false;
            payedWho = 0;
            disabled = false;
            disabledWho = 0;
            serviceNeedToPay = 0;
        }

        virtual public long Id { get; set; }
        virtual public DateTime dtAdded { get; set; }
        public DateTime billDate { get; set; }
        public string billContragent { get; set; }
        public string billNumber { get; set; }
        public double billTotalCost { get; set; }
        public string? customComment { get; set; }
        public long clientId { get; set; }
        public long customWhoAdded { get; set; }
        public bool acceptStage1 { get; set; }
        public DateTime acceptStage1Time { get; set; }
        public long acceptStage1Who { get; set; }
        public bool acceptStage2 { get; set; }
        public DateTime acceptStage2Time { get; set; }
        public long acceptStage2Who    { get; set; }
        public bool payed { get; set; }
        public DateTime payedTime { get; set; }
        public long payedWho { get; set; }
        public bool disabled { get; set; }
        public DateTime disabledTime { get; set; }
        public long disabledWho { get; set; }
        public string? project { get; set; }
        public long serviceNeedToPay { get; set; }
    }
}
