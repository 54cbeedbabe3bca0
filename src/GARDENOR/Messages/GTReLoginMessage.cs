/*
 * Empty message type, usable only inside its own assembly because it is internal.
 */
namespace GARDENOR.Messages;

internal class GTReLoginMessage { }
