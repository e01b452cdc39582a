/*
 * Plain record of one mail: id, sender, header, body, send time and an int read flag. MailPopup
 * finds mails by MailId and parses the header and body.
 */
using System;
namespace DorreRix
{
    [System.Reflection.ObfuscationAttribute(Feature = "renaming", Exclude = true)]
    public class MailObject
    {
        public long MailId { get; set; }
        public String SenderNickname { get; set; }
        public String MailHeader { get; set; }
        public String MailContent { get; set; }
        public DateTime SendTime { get; set; }
        public int IsReaded { get; set; }

        public MailObject()
        {
        }

    }
}
