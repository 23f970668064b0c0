// Stand-in for the Spine timeline base classes that src/Spine/RotateTimeline.cs and ScaleTimeline.cs
// build on (headless Spine stand-in; see README): CurveTimeline, TranslateTimeline, Animation.binarySearch.
using System;

namespace Spine
{
    public abstract class CurveTimeline
    {
        protected CurveTimeline(int frameCount)
        {
        }

        // Eases percent (0..1) between frameIndex and the next frame. No curve data is loaded
        // headless, so every frame pair is linear.
        public float GetCurvePercent(int frameIndex, float percent)
        {
            return percent < 0 ? 0 : (percent > 1 ? 1 : percent);
        }

        public abstract void Apply(Skeleton skeleton, float lastTime, float time, ExposedList<Event> firedEvents, float alpha);
    }

    // Moves a bone: three floats per frame (time, x, y), offsets from the setup position.
    public class TranslateTimeline : CurveTimeline
    {
        public int boneIndex;
        public float[] frames;

        public TranslateTimeline(int frameCount)
            : base(frameCount)
        {
            frames = new float[frameCount * 3];
        }

        public override void Apply(Skeleton skeleton, float lastTime, float time, ExposedList<Event> firedEvents, float alpha)
        {
            if (time < frames[0])
            {
                return;
            }
            Bone bone = skeleton.bones.Items[boneIndex];
            if (time >= frames[frames.Length - 3])
            {
                bone.x += (bone.data.x + frames[frames.Length - 2] - bone.x) * alpha;
                bone.y += (bone.data.y + frames[frames.Length - 1] - bone.y) * alpha;
                return;
            }
            int frame = Animation.binarySearch(frames, time, 3);
            float prevX = frames[frame - 2];
            float prevY = frames[frame - 1];
            float frameTime = frames[frame];
            float percent = GetCurvePercent(frame / 3 - 1, 1 - (time - frameTime) / (frames[frame - 3] - frameTime));
            bone.x += (bone.data.x + prevX + (frames[frame + 1] - prevX) * percent - bone.x) * alpha;
            bone.y += (bone.data.y + prevY + (frames[frame + 2] - prevY) * percent - bone.y) * alpha;
        }
    }

    public class Animation
    {
        // values holds frames of `step` floats, each starting with its time. Returns the index of the
        // first frame after frame 0 whose time is greater than target (the later key of the pair
        // that holds target).
        public static int binarySearch(float[] values, float target, int step)
        {
            int low = 1;
            int high = values.Length / step - 1;
            while (low < high)
            {
                int mid = (low + high) >> 1;
                if (values[mid * step] > target)
                {
                    high = mid;
                }
                else
                {
                    low = mid + 1;
                }
            }
            return low * step;
        }
    }
}
