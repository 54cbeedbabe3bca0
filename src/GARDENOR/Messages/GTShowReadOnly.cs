/*
 * Holds no data; its meaning lies entirely in its type.
 */
namespace GARDENOR.Messages;

public class GTShowReadOnly { }
