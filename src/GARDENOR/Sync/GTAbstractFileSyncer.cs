/*
 * Abstract base for named file-sync workers whose check, prepare and work steps each take a shared
 * CountdownEvent, plus a Stop method.
 */
using System.Threading;



namespace GARDENOR.Sync
{
    public abstract class GTAbstractFileSyncer
    {
        protected bool AlwaysUseCheckSum;
        protected bool Disabled;
        protected GTFileSyncer Syncher;


        public string Name { get; }


        public abstract void DoCheckRequirements(string source, string destination, GTFileSyncer syncher,
            CountdownEvent doneEvent);

        public abstract void DoPrepareWork(CountdownEvent doneEvent);

        public abstract void DoWork(CountdownEvent doneEvent);

        public abstract void Stop();


        protected GTAbstractFileSyncer(string name)
        {
            // Name has only a getter, so this constructor is the one place it is set.
            Name = name;
        }
    }
}
