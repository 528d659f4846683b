/*
 * Holds one set of access flags for screens, servers, contracts, the admin menu and bills to pay,
 * with one bool per right plus a single report name. The record has no user or client column, so
 * only its Id ties it to anything. It holds no logic, and no flag implies or clears another.
 * Granting taxServersAllowFullControl does not set any per-server flag, so each flag that is
 * needed must be read on its own.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking.Internal;

namespace accounting.db
{
    #pragma warning disable 1591

    public class clientUserSecuretySetting
    {
        /// <summary>
        /// Everything starts denied. Flags not assigned below, such as taxServersAllow and the SMZ,
        /// Zink, SelvaNia, SLP and SVH groups, are also false because a bool defaults to false, and
        /// taxServersAllowReportName starts null.
        /// </summary>
        public clientUserSecuretySetting()
        {
            accessAllow = false;

            taxServersAllowFullControl = false;
            taxServersAllowSolbetix = false;
            taxServersAllowSolrivio = false;
            taxServersAllowMiveTo = false;
            taxServersAllowQuaravia = false;
            taxServersAllowProject8 = false;
            taxServersAllowNorvimex = false;
            taxServersAllowAntares = false;
            taxServersAllowSVH_MAIN = false;
            taxServersAllowIPBrivivanKV = false;

            taxServersAllowEGO = false;
            taxServersAllowEGOConnect = false;
            taxServersAllowEGOReboot = false;
            taxServersAllowEGONotWorking = false;

            taxServersAllowReport = false;
            taxServersAllowReportConnect = false;
            taxServersAllowReportReboot = false;
            taxServersAllowReportNotWorking = false;

            contractAllowToChangeSigned = false;

            accessAdminMenuAllow = false;
            accessAdminMenuMainEditAllow = false;
            accessAdminMenuBillToPayAllow = false;
            accessAdminMenuTaxServersAllow = false;
            accessAdminMenuSMS = false;

            billToPayAllow = false;
            billToPayAllarmInForm = false;
            billToPayReportAllow = false;
            billToPayPrintAllow = false;
            billToPayViewPayedAllow = false;
            billToPayViewStage2Allow = false;
            billToPayViewStage1Allow = false;
            billToPayViewPrepareAllow = false;

            billToPayActionUpToStage1Allow = false;
            billToPayActionUpToStage2Allow = false;
            billToPayActionUpToPayAllow = false;
            billToPayActionUpToPayedAllow = false;
            billToPayActionDowmToStage2Allow = false;
            billToPayActionDowmToStage1Allow = false;
            billToPayActionDowmPrepareAllow = false;
            billToPayCardNeedToPayAllow = false;
        }

        virtual public long Id { get; set; }
        /// <summary>
        /// A single overall flag, stored beside the finer flags; none of them depends on it here.
        /// </summary>
        virtual public bool accessAllow { get; set; }

        /// <summary>
        /// Server rights come in groups: a server name on its own, then the same name with Connect,
        /// Reboot and NotWorking suffixes, for SMZ, Zink, SelvaNia, SLP, SVH, EGO and Report. The
        /// group flag does not switch its suffixed flags.
        /// </summary>
        virtual public bool taxServersAllow {get;set;}
        virtual public bool taxServersAllowFullControl {get;set;}
        virtual public bool taxServersAllowSMZ {get;set;}
        virtual public bool taxServersAllowSMZConnect {get;set;}
        virtual public bool taxServersAllowSMZReboot {get;set;}
        virtual public bool taxServersAllowSMZNotWorking {get;set;}
        virtual public bool taxServersAllowZink {get;set;}
        virtual public bool taxServersAllowZinkConnect {get;set;}
        virtual public bool taxServersAllowZinkReboot {get;set;}
        virtual public bool taxServersAllowZinkNotWorking {get;set;}
        virtual public bool taxServersAllowSelvaNia {get;set;}
        virtual public bool taxServersAllowSelvaNiaConnect {get;set;}
        virtual public bool taxServersAllowSelvaNiaReboot {get;set;}
        virtual public bool taxServersAllowSelvaNiaNotWorking {get;set;}
        virtual public bool taxServersAllowSLP {get;set;}
          /// <summary>
          /// These nine server flags have only the bare name, with no Connect, Reboot or NotWorking
          /// partners, and they sit between taxServersAllowSLP and its suffixed flags.
          /// </summary>
          virtual public bool taxServersAllowSolbetix {get;set;}        
          virtual public bool taxServersAllowSolrivio {get;set;}        
          virtual public bool taxServersAllowMiveTo {get;set;}        
          virtual public bool taxServersAllowQuaravia {get;set;}        
          virtual public bool taxServersAllowProject8 {get;set;}        
          virtual public bool taxServersAllowNorvimex {get;set;}        
          virtual public bool taxServersAllowAntares {get;set;}        
          virtual public bool taxServersAllowSVH_MAIN {get;set;}        
          virtual public bool taxServersAllowIPBrivivanKV {get;set;}        
        virtual public bool taxServersAllowSLPConnect {get;set;}
        virtual public bool taxServersAllowSLPReboot {get;set;}
        virtual public bool taxServersAllowSLPNotWorking {get;set;}
        virtual public bool taxServersAllowSVH {get;set;}
        virtual public bool taxServersAllowSVHConnect {get;set;}
        virtual public bool taxServersAllowSVHReboot {get;set;}
        virtual public bool taxServersAllowSVHNotWorking {get;set;}
        virtual public bool taxServersAllowEGO {get;set;}
        virtual public bool taxServersAllowEGOConnect {get;set;}
        virtual public bool taxServersAllowEGOReboot {get;set;}
        virtual public bool taxServersAllowEGONotWorking {get;set;}
        virtual public bool taxServersAllowReport {get;set;}
          /// <summary>
          /// The only field that is not a bool. It is nullable, and nothing here requires it when
          /// taxServersAllowReport is true.
          /// </summary>
          virtual public string? taxServersAllowReportName {get;set;}
        virtual public bool taxServersAllowReportConnect {get;set;}
        virtual public bool taxServersAllowReportReboot {get;set;}
        virtual public bool taxServersAllowReportNotWorking {get;set;}

        /// <summary>
        /// Named after the signed column on contract, but nothing here links the two.
        /// </summary>
        public bool contractAllowToChangeSigned {get;set;}

        /// <summary>
        /// accessAdminMenuAllow and the four section flags are stored separately, so a section can
        /// be true while the menu flag is false.
        /// </summary>
        public bool accessAdminMenuAllow {get;set;}
        public bool accessAdminMenuMainEditAllow {get;set;}
        public bool accessAdminMenuBillToPayAllow {get;set;}
        public bool accessAdminMenuTaxServersAllow {get;set;}
        public bool accessAdminMenuSMS {get;set;}

        /// <summary>
        /// Bill rights start with screen-wide flags, then one view flag per state. The Stage1,
        /// Stage2 and Payed names match billToPay's acceptStage1, acceptStage2 and payed columns.
        /// </summary>
        virtual public bool billToPayAllow {get;set;}
        virtual public bool billToPayAllarmInForm {get;set;}
        virtual public bool billToPayReportAllow {get;set;}
        virtual public bool billToPayPrintAllow {get;set;}
        virtual public bool billToPayViewPayedAllow {get;set;}
        virtual public bool billToPayViewStage2Allow {get;set;}
        virtual public bool billToPayViewStage1Allow {get;set;}
        virtual public bool billToPayViewPrepareAllow {get;set;}

        /// <summary>
        /// Action flags come in an UpTo set and a Dowm set, with one flag per target state, and
        /// each is granted on its own.
        /// </summary>
        virtual public bool billToPayActionUpToStage1Allow {get;set;}
        virtual public bool billToPayActionUpToStage2Allow {get;set;}
        virtual public bool billToPayActionUpToPayAllow {get;set;}
        virtual public bool billToPayActionUpToPayedAllow {get;set;}
        virtual public bool billToPayActionDowmToStage2Allow {get;set;}
        virtual public bool billToPayActionDowmToStage1Allow {get;set;}
        virtual public bool billToPayActionDowmPrepareAllow {get;set;}
        /// <summary>
        /// Named like billToPay's serviceNeedToPay column; it is the last flag and, like the rest,
        /// starts false.
        /// </summary>
        virtual public bool billToPayCardNeedToPayAllow {get;set;}
    }
}
