using CommunityToolkit.Mvvm.Messaging;

namespace Shared.Messages.Impl
{
    /// <summary>
    /// The program's messenger: CommunityToolkit's WeakReferenceMessenger.Default. Messages are
    /// delivered at once, on the sending thread. A recipient registers a handler
    /// (recipient, message); registering again for the same message replaces the handler.
    /// </summary>
    public static class GTMessenger
    {
        public static void Register<TMessage>(object recipient, MessageHandler<object, TMessage> handler)
            where TMessage : class
        {
            var messenger = WeakReferenceMessenger.Default;
            if (messenger.IsRegistered<TMessage>(recipient))
            {
                messenger.Unregister<TMessage>(recipient);
            }

            messenger.Register(recipient, handler);
        }

        public static void Send<TMessage>(TMessage message)
            where TMessage : class
        {
            WeakReferenceMessenger.Default.Send(message);
        }

        public static void Send<TMessage>()
            where TMessage : class, new()
        {
            WeakReferenceMessenger.Default.Send(new TMessage());
        }

        public static void Unregister<TMessage>(object recipient)
            where TMessage : class
        {
            WeakReferenceMessenger.Default.Unregister<TMessage>(recipient);
        }

        public static void UnregisterAll(object recipient)
        {
            WeakReferenceMessenger.Default.UnregisterAll(recipient);
        }
    }
}
