/*
 * Tracks open editor frames as object and frame pairs, at most one per object, along with the one
 * last activated. Add hooks each frame so that activation updates FocusedFrame, deleting the
 * object closes its frame, and closing the frame removes the pair. These changes raise
 * PropertyChanged for OpenedFrames or FocusedFrame.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using JetBrains.Annotations;
using Siemens.Automation.FrameApplication;
using Siemens.Automation.ObjectFrame;

namespace Siemens.Welrator.PlcSim.Common
{
    [UsedImplicitly]
    public class ViewFrameTracker : INotifyPropertyChanged
    {
        private OpenedFrame focusedFrame;
        private readonly List<OpenedFrame> OpenViewFrames = new List<OpenedFrame>();
        public ViewFrameTracker()
        {
            UnitySingletonExtension.RegisterSingleton(this);
        }

        public IReadOnlyList<OpenedFrame> OpenedFrames => OpenViewFrames;

        public OpenedFrame FocusedFrame
        {
            get => focusedFrame;
            private set
            {
                // OpenedFrame keeps reference equality, so the event fires only when a different
                // pair, or null, is set.
                if (Equals(focusedFrame, value)) return;
                focusedFrame = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(FocusedFrame)));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyChange()
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(OpenedFrames)));
        }

        public IFrame Get(ICoreObject obj)
        {
            // Objects compare by reference, and the result is null when the object has no tracked
            // frame.
            return OpenedFrames.FirstOrDefault(f => f.Obj == obj)?.Frame;
        }

        public void Add(ICoreObject obj, IFrame frame)
        {
            // A second frame for an already tracked object is neither stored nor hooked.
            if (Get(obj) != null) return;
            OpenViewFrames.Add(new OpenedFrame(obj,frame));
            frame.Activated += OnFrameActivated;
            NotifyChange();
            obj.ObjectDeletedEvent += CloseFrame;
            frame.Closed += (s,e)=>Remove(obj);
        }
        
        private void OnFrameActivated(object sender, System.EventArgs e)
        {
            var active = OpenViewFrames.FirstOrDefault(f => f.Frame == sender);
            // An activation from an untracked frame leaves the focus as it was.
            FocusedFrame = active??FocusedFrame;
        }
        private void CloseFrame(object sender,Automation.ObjectFrame.Events.CoreObjectEventArgs args)
        {
            var removedObj = args.Object;
            Get(removedObj)?.Close();
        }

        private void Remove(ICoreObject obj)
        {
            obj.ObjectDeletedEvent -= CloseFrame;
            OpenedFrame closed = OpenViewFrames.FirstOrDefault(f => f.Obj == obj);
            // Removing null does nothing, yet the OpenedFrames change is still raised. Focus
            // resets to null when the closed pair held it.
            OpenViewFrames.Remove(closed);
            if (closed != null)
            {
                closed.Frame.Activated -= OnFrameActivated;
                if(closed==FocusedFrame)FocusedFrame = null;
            }
            NotifyChange();
        }
    }

    /// <summary>
    /// Immutable pairing of an object with the frame that shows it.
    /// </summary>
    public class OpenedFrame
    {
        public OpenedFrame(ICoreObject obj,  IFrame frame)
        {
            Obj = obj;
            Frame = frame;
        }
        public ICoreObject Obj { get; }
        public IFrame Frame { get; }
    }
}
