/*
 * Carries no data; receivers react to the type alone.
 */
namespace GARDENOR.Messages;

public class GTClearCacheMessage { }
