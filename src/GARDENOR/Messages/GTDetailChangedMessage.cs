/*
 * Holds no data; its type alone is the signal to receivers.
 */
namespace GARDENOR.Messages;

public class GTDetailChangedMessage { }
