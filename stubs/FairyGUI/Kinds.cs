// Stand-in for FairyGUI's object kinds: GButton, GTextField, GTextInput, GImage, GLoader, GGraph, GProgressBar, GSlider, MovieClip.
using UnityEngine;

namespace FairyGUI
{
    public class GButton : GComponent
    {
        string _title, _icon;
        /// <summary>
        /// This is a plain field here, so setting it changes nothing else. In FairyGUI's GButton,
        /// setting selected on a check or radio button also switches the button controller's page.
        /// </summary>
        public bool selected;

        // Also shown by the button's "title" child when its view has one.
        public string title
        {
            get { return _title; }
            set
            {
                _title = value;
                GObject t = GetChild("title");
                if (t != null)
                {
                    t.text = value;
                }
            }
        }

        public override string text { get { return title; } set { title = value; } }

        public string icon
        {
            get { return _icon; }
            set
            {
                _icon = value;
                if (GetChild("icon") is GLoader loader)
                {
                    loader.url = value;
                }
            }
        }
    }

    public class GTextField : GObject
    {
    }

    public class GTextInput : GTextField
    {
    }

    public class GImage : GObject
    {
        public float fillAmount = 1f;
    }

    public class GLoader : GObject
    {
        string _url;
        bool _playing = true;

        public MovieClip movieClip { get; private set; }

        // A url naming a movie clip view gives a MovieClip; anything else is an image by url.
        public string url
        {
            get { return _url; }
            set
            {
                if (_url == value)
                {
                    return;
                }
                _url = value;
                if (movieClip != null)
                {
                    movieClip.playing = false;
                }
                movieClip = UIPackage.LoadMovieClip(value);
                if (movieClip != null)
                {
                    movieClip.playing = _playing;
                }
            }
        }

        public string icon { get { return url; } set { url = value; } }

        public bool playing
        {
            get { return _playing; }
            set
            {
                _playing = value;
                if (movieClip != null)
                {
                    movieClip.playing = value;
                }
            }
        }

        public override void Dispose()
        {
            if (movieClip != null)
            {
                movieClip.playing = false;
            }
            base.Dispose();
        }
    }

    public class GGraph : GObject
    {
        // The native object (a GoWrapper with a model or an effect) takes the graph's place.
        public void SetNativeObject(DisplayObject obj)
        {
            if (displayObject == obj)
            {
                return;
            }
            displayObject.Destroy();
            displayObject = obj ?? new DisplayObject();
            displayObject.owner = this;
        }
    }

    public class GProgressBar : GComponent
    {
        /// <summary>
        /// These are plain fields in this stub, so setting them draws no bar or title. FairyGUI's
        /// GProgressBar updates its bar and title when value or max changes.
        /// </summary>
        public float max = 100;
        public float value;
    }

    public class GSlider : GComponent
    {
        public float max = 100;
        public float value;
    }

    public class MovieClip
    {
        public class Frame
        {
        }

        public readonly Frame[] frames;
        public readonly float interval;
        public readonly EventListener onPlayEnd;
        int _frame, _start, _end, _times;
        bool _playing;
        GTweener _step;

        public MovieClip(int frameCount, float interval)
        {
            frames = new Frame[frameCount];
            for (int i = 0; i < frameCount; i++)
            {
                frames[i] = new Frame();
            }
            this.interval = interval;
            onPlayEnd = new EventListener(this);
            _end = frameCount - 1;
        }

        public int frame
        {
            get { return _frame; }
            set { _frame = Mathf.Clamp(value, 0, Mathf.Max(0, frames.Length - 1)); }
        }

        public bool playing
        {
            get { return _playing; }
            set
            {
                _playing = value;
                Schedule();
            }
        }

        public void SetPlaySettings()
        {
            SetPlaySettings(0, -1, 0);
        }

        // Plays frames start..end (end -1 = the last) times times (0 = for ever), then fires onPlayEnd.
        public void SetPlaySettings(int start, int end, int times)
        {
            // FairyGUI's SetPlaySettings also takes endAt, the frame to rest on after the last
            // loop. Here play always stops on _end, because Step ends play while _frame equals
            // _end.
            _start = start;
            _end = end < 0 || end >= frames.Length ? frames.Length - 1 : end;
            _times = times;
            frame = start;
            Schedule();
        }

        void Schedule()
        {
            _step?.Kill();
            _step = _playing && frames.Length > 0 ? GTween.DelayedCall(interval).OnComplete(Step) : null;
        }

        void Step()
        {
            _step = null;
            if (_frame < _end)
            {
                _frame++;
            }
            else if (_times > 0 && --_times == 0)
            {
                _playing = false;
                onPlayEnd.Call();
                return;
            }
            else
            {
                _frame = _start;
            }
            Schedule();
        }
    }
}
