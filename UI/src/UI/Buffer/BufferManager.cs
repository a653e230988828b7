using System.Collections.Concurrent;
using System.Drawing;

namespace UI.Buffer
{
    /// <summary>
    /// Thread-safe first-in first-out queue of captured frames: the capture thread adds, the
    /// form's timer takes the oldest frame first.
    /// </summary>
    public sealed class BufferManager
    {
        private static readonly BufferManager _instance = new BufferManager();

        private ConcurrentQueue<Bitmap> _frames = new ConcurrentQueue<Bitmap>();

        private BufferManager()
        {
        }

        public static BufferManager Instance
        {
            get { return _instance; }
        }

        public bool IsEmpty
        {
            get { return _frames.IsEmpty; }
        }

        public void Add(Bitmap frame)
        {
            _frames.Enqueue(frame);
        }

        /// <summary>
        /// Returns the oldest frame, or null when the buffer is empty.
        /// </summary>
        public Bitmap GetFrame()
        {
            Bitmap frame;
            return _frames.TryDequeue(out frame) ? frame : null;
        }

        public void Reset()
        {
            _frames = new ConcurrentQueue<Bitmap>();
        }
    }
}
