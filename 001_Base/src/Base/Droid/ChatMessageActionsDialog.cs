using Android.Content;
using Android.Support.Design.Widget;
using Android.Widget;
using GalneVel.Shared;

namespace Base.Droid
{
    /// <summary>
    /// Bottom sheet of actions on a chat message: reply starts a reply to it in the chat.
    /// </summary>
    public class ChatMessageActionsDialog : BottomSheetDialog
    {
        private ChatMessage _message;

        public ChatMessageActionsDialog(Context context, SharedChatFragment chatFragment) : base(context)
        {
            SetContentView(Resource.Layout.ChatMessageActionsBottomSheet);
            var buttonReplyTo = FindViewById<Button>(Resource.Id.buttonReplyTo);
            buttonReplyTo.Click += (sender, e) =>
            {
                Dismiss();
                chatFragment.StartReplyTo(_message.Id, _message.UserName);
            };
        }

        public void BindData(ChatMessage message)
        {
            _message = message;
        }
    }
}
