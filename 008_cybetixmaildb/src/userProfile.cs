/*
 * Sender profile with a login e-mail and password, a mailEnding text and a send counter; this type
 * itself never changes the counter.
 */
using System;

namespace cybetix.mail.db
{
    public class userProfile
    {
        public userProfile()
        {
        }
        public virtual long Id { get; set; }
        public virtual string email { get; set; }
        public virtual string password { get; set; }
        public virtual DateTime timeStamp { get; set; }
        public virtual string mailEnding { get; set; }
        public virtual long massMailSendCounter { get; set; }
    }
}
