/*
 * Tracks one asset download for progress display: it records location, priority, started and
 * finished flags and a progress value, and runs its finish handlers once when Finish is called.
 * The shared nullContext is built already finished at full progress, for callers that need a
 * context when no download is happening.
 */
namespace President
{
    using System;
    using Views;
    using Core;

    public class AssetDownloadingContext : IProgressable
    {
        /// <summary>
        /// Shared instance that is finished from the start with progress 1.0 and has no location.
        /// </summary>
        public static readonly AssetDownloadingContext nullContext = new AssetDownloadingContext(true);


        /** NOTE 객체를 생성해서 바로 접근하는 컨텍스트의 경우에 null이 생성되는 것을 방지한다 **/
        private Action<bool> m_finishCallback = delegate { };
        public event Action<bool> OnFinish {
            add    { m_finishCallback += value; }
            remove { m_finishCallback -= value; }
        }

        private AssetDownloadingContext()
        {
        }

        private AssetDownloadingContext(bool finished)
        {
            this.finished = finished;
            this.progress = 1.0f;
        }

        public AssetDownloadingContext(AssetLocation location, int priority = 0)
        {
            this.location = location;
            this.priority = priority;
        }

        public AssetLocation location { get; private set; }
        public bool finished { get; private set; }
        public int priority { get; private set; }
        public bool started { get; private set; }
        public float progress { get; set; }

        public String hash { get { return this.location.hash; } }

        public void Start()
        {
            this.started = true;
        }

        public void ChangePriority(int priority)
        {
            this.priority = priority;
        }

        public void Finish(bool succeeded)
        {
            // Handlers run before finished is set, so a handler reading finished still sees false;
            // the handler list is then dropped so the same handlers do not run a second time.
            m_finishCallback.SafeInvoke(succeeded);
            m_finishCallback = null;

            this.finished = true;
        }

        float IProgressable.value { get { return this.progress; } }
    }
}
