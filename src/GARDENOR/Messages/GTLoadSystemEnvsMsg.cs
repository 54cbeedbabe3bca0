/*
 * Holds no data; receivers react to its type alone.
 */
namespace GARDENOR.Messages;

public class GTLoadSystemEnvsMsg { }
