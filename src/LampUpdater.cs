using System.Collections.Generic;

namespace MelvoVex.LaMP
{
    /// <summary>
    /// What the site offers: the clips not stored here yet (YtvUpdater fills it).
    /// </summary>
    public class LampUpdater
    {
        public List<ResponseYtvUpdater> ytvResponse = new List<ResponseYtvUpdater>();
        /// <summary>
        /// Set once the first request has ended, with or without success.
        /// </summary>
        public volatile bool ytvFirstComplete = false;
    }
}
