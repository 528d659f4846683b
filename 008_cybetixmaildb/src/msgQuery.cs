/*
 * Queues one outgoing message: recipient address and name, subject, and body bytes that may be
 * HTML, plus whether and when it was sent. Boolean flags and the free-text sendFromSystem mark
 * which system queued it, and attachments point back here through msgQueryFile.
 */
using System;

namespace cybetix.mail.db
{
    public class msgQuery
    {
        public msgQuery()
        {
            // These match the bool defaults, so a new message claims no sending system until a
            // caller sets one.
            sendByITSystem = false;
            sendByRegisterSystem = false;
            sendByMailListSystem = false;
            sendByAutoReportSystem = false;
            sendByHZAutoReportSystem = false;
        }
        public virtual long Id { get; set; }
        public virtual long userId { get; set; }
        public virtual bool sended { get; set; }
        public virtual string comment { get; set; }
        public virtual DateTime timeStamp { get; set; }
        /// <summary>
        /// Nullable, so an unsent message can leave it empty.
        /// </summary>
        public virtual DateTime? timeStampSended { get; set; }
        public virtual string subject { get; set; }
        public virtual byte[] valueB { get; set; }
        public virtual bool valueUseHTML { get; set; }
        public virtual string address { get; set; }
        public virtual string addressName { get; set; }
        public virtual bool sendByITSystem { get; set; }
        public virtual bool sendByRegisterSystem { get; set; }
        public virtual bool sendByMailListSystem { get; set; }
        public bool sendByAutoReportSystem { get; set; }
        public bool sendByHZAutoReportSystem { get; set; }
        public string sendFromSystem { get; set; }
    }
}
