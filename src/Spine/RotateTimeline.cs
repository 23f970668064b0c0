namespace Spine {
	public class RotateTimeline : CurveTimeline {
		protected const int PREV_FRAME_TIME = -2;
		protected const int FRAME_VALUE = 1;

		internal int boneIndex;
		internal float[] frames; // time, angle, ...

		public RotateTimeline (int frameCount)
			: base(frameCount) {
			// Two floats per frame (time, angle): 3 frames give 6 entries.
			frames = new float[frameCount << 1];
		}

		/// <summary>Sets the bone index that is affected by this timeline.</summary>
		public int BoneIndex { get { return boneIndex; } set { this.boneIndex = value; } }

		/// <summary>The time and angle, in degrees, for each frame.</summary>
		public float[] Frames { get { return frames; } set { frames = value; } }

		/// <summary>Sets the time in seconds and the angle in degrees for the specified frame.</summary>
		/// <param name="frameIndex">Between 0 and <code>frameCount - 1</code>, inclusive.</param>
		public void SetFrame (int frameIndex, float time, float angle) {
			frameIndex <<= 1;
			frames[frameIndex] = time;
			frames[frameIndex + 1] = angle;
		}

		override public void Apply (Skeleton skeleton, float lastTime, float time, ExposedList<Event> firedEvents, float alpha) {
			float[] frames = this.frames;
			if (time < frames[0]) return; // Time is before first frame.

			Bone bone = skeleton.bones.Items[boneIndex];

			if (time >= frames[frames.Length - 2]) { // Time is after last frame.
				// The target is the setup rotation plus the last keyed angle. The difference is
				// wrapped into [-180, 180] so the bone turns the short way: from 170 to -170 it
				// turns 20 degrees, not 340.
				float amount = bone.data.rotation + frames[frames.Length - 1] - bone.rotation;
				while (amount > 180) amount -= 360;
				while (amount < -180) amount += 360;
				// Alpha 1 sets the target; 0.5 moves halfway from the current rotation.
				bone.rotation += amount * alpha;
				return;
			}

			// Interpolate between the previous frame and the current frame.
			int frame = Animation.binarySearch(frames, time, 2);
			float prevRotation = frames[frame - 1];
			float frameTime = frames[frame];
			// frame indexes the time slot of the later keyframe, and PREV_FRAME_TIME reaches the
			// earlier one. With keys at 1 s and 2 s and time 1.25, percent is 0.25. It is clamped
			// to [0, 1] before easing with the earlier frame's curve.
			float percent = 1 - (time - frameTime) / (frames[frame + PREV_FRAME_TIME] - frameTime);
			percent = GetCurvePercent((frame >> 1) - 1, percent < 0 ? 0 : (percent > 1 ? 1 : percent));

			// The keyframe delta is wrapped first so blending takes the short arc. The offset from
			// the current rotation is wrapped again before alpha is applied.
			float amount2 = frames[frame + FRAME_VALUE] - prevRotation;
			while (amount2 > 180) amount2 -= 360;
			while (amount2 < -180) amount2 += 360;
			amount2 = bone.data.rotation + (prevRotation + amount2 * percent) - bone.rotation;
			while (amount2 > 180) amount2 -= 360;
			while (amount2 < -180) amount2 += 360;
			bone.rotation += amount2 * alpha;
		}
	}
}
