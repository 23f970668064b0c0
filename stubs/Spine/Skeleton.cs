// Stand-in for the Spine skeleton model (headless Spine stand-in; see README):
// SkeletonData with its bones and skins, Skeleton with its posed bones, Skin, Bone, BoneData, Event.
using System;

namespace Spine
{
    public class SkeletonData
    {
        // No skeleton files are loaded headless: bones and skins are filled by whoever builds the data.
        public ExposedList<BoneData> bones = new ExposedList<BoneData>();
        public ExposedList<Skin> skins = new ExposedList<Skin>();

        public Skin FindSkin(string skinName)
        {
            for (int i = 0; i < skins.Count; i++)
            {
                if (skins.Items[i].name == skinName)
                {
                    return skins.Items[i];
                }
            }
            return null;
        }
    }

    public class Skin
    {
        public string name;
    }

    // Setup pose of a bone.
    public class BoneData
    {
        public float x, y, rotation, scaleX = 1, scaleY = 1;
    }

    // Current pose of a bone; it starts at the setup pose.
    public class Bone
    {
        public BoneData data;
        public float x, y, rotation, scaleX, scaleY;

        public Bone(BoneData data)
        {
            this.data = data;
            x = data.x;
            y = data.y;
            rotation = data.rotation;
            scaleX = data.scaleX;
            scaleY = data.scaleY;
        }
    }

    public class Skeleton
    {
        public SkeletonData data;
        public ExposedList<Bone> bones;
        public float time;

        public Skeleton(SkeletonData data)
        {
            this.data = data;
            bones = new ExposedList<Bone>(Math.Max(1, data.bones.Count));
            for (int i = 0; i < data.bones.Count; i++)
            {
                bones.Add(new Bone(data.bones.Items[i]));
            }
        }

        public void Update(float delta)
        {
            time += delta;
        }
    }

    // An event keyed on an animation's timeline (none are fired headless).
    public class Event
    {
    }
}
