/*
 * Carries the action that another start of the program asked for through the forwarder.
 */
using System;

namespace Dorrinex.Tools.TrayNotification
{
    public class MsgReceivedArgs : EventArgs
    {
        public enum ReceivedAction { ShowDialog }

        public MsgReceivedArgs(ReceivedAction action)
        {
            Action = action;
        }

        public ReceivedAction Action { get; }
    }
}
