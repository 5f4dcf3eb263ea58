namespace Assets.Game.Entities
{
    /// <summary>
    /// A message between entities, addressed by unique id. Receiver -1 (AllReceiver) is a
    /// broadcast. dispatchTime is the clock time in milliseconds at which a delayed message is
    /// due (now + delay); 0 means it was sent at once.
    /// </summary>
    public class Telegram
    {
        public int sender;
        public int receiver;
        public TelegramType msgtype;
        public int dispatchTime;
        /// <summary>
        /// The sender's team, type and category, so a receiver need not look the sender up.
        /// </summary>
        public MessageExtension ext;
        /// <summary>
        /// Message-specific payload (a MessageExtra_* object), or null.
        /// </summary>
        public object extra;

        public override string ToString()
        {
            return string.Format("Telegram({0} {1}->{2} @{3})", msgtype, sender, receiver, dispatchTime);
        }
    }
}
