/*
 * Declares two empty message types, each carrying nothing beyond its own type.
 */
namespace GARDENOR.Messages;

public class GTNewSyncServerConfigMessage { }

public class GTReloadCustomAuthGroupsMessage { }
