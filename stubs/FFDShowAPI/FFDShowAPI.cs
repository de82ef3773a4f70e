// Stand-in for ffdshow's .NET API, which drives the ffdshow decoder filter. No ffdshow filter
// exists here: the API is active only for a filter it is given, and it keeps the subtitle switch.
namespace FFDShow
{
    public class FFDShowAPI
    {
        private object filter;

        public FFDShowAPI(object filter)
        {
            this.filter = filter;
        }

        public bool checkFFDShowActive()
        {
            return filter != null;
        }

        public bool SubtitlesEnabled { get; set; }
    }
}
