/*
 * Declares two WCF service contracts, one for the main instance and one for satellites, and every
 * operation takes a token string as its first argument. Both contracts carry the same four sync
 * notifications. The main contract adds AmISatellite, AreYouThere and requests to bring the window
 * forward, validate projects or start a named project. The satellite contract adds ChangeMain and
 * MakeMeMain.
 */
using System.ServiceModel;

namespace GARDENOR.Comm
{
    #region Main server

    [ServiceContract]
    public interface IGTMainService
    {
        [OperationContract]
        string AmISatellite(string token);

        [OperationContract]
        bool AreYouThere(string token);

        /// <summary>
        /// In WCF a void operation without IsOneWay is still request-reply, so the caller waits
        /// until the service has handled it.
        /// </summary>
        [OperationContract]
        void BringToForeGround(string token);

        [OperationContract]
        void InvokeStartValidateProjects(string token);

        [OperationContract]
        void StartProject(string token, string name, string cmdArgs);

        [OperationContract]
        void SyncContinued(string token);

        [OperationContract]
        void SyncFinished(string token);

        [OperationContract]
        void SyncPaused(string token);

        [OperationContract]
        void SyncStarted(string token);
    }

    [ServiceContract]
    public interface IGTSatelliteService
    {
        [OperationContract]
        void ChangeMain(string token);

        [OperationContract]
        void MakeMeMain(string token);

        [OperationContract]
        void SyncContinued(string token);

        [OperationContract]
        void SyncFinished(string token);

        [OperationContract]
        void SyncPaused(string token);

        [OperationContract]
        void SyncStarted(string token);
    }
    #endregion
}
