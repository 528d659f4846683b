/*
 * Per-user preferences: notification channels, domain credentials, telephony and workplace data,
 * and access flags.
 */
namespace cybetix.client.db
{
    //системные настроек пользователя (наследуемые от конфига)
    public class clientUserSettings
    {
        public clientUserSettings()
        {
            // Gives the Telegram code a fixed non-null start and leaves VPN access off until it is
            // granted.
            telegramAuthCode = "1";
            allowVPN = false;
        }

        public virtual long Id { get; set; }

        public virtual bool notificatonEmail { get; set; } //уведомлять по почте

        public virtual bool notificatonTelegramm { get; set; } //уведомлять телеграммом

        public virtual string domainUserName { get; set; }

        public virtual string domainPassword { get; set; }

        /// <summary>
        /// Nullable, so a user without an extension stores null rather than zero.
        /// </summary>
        public virtual int? telephonyExtNumber { get; set; }

        public virtual string itWorkPlaceIP { get; set; }

        public virtual bool? paymentCheckAllowed { get; set; }
        public virtual string authStr { get; set; }

        public string telegramAuthCode { get; set; }
        public bool allowVPN { get; set; }
    }
}
