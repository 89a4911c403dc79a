/*
 * Registers a fixed set of armature bone adjustments for the given skins through the
 * MwSkinAdditions library. It builds an EventSub from the skins and an options object holding
 * eight BoneTransformation entries, then calls Init on it; this static class keeps no state of its
 * own.
 */
using MwSkinAdditions;
using RoR2;
using UnityEngine;

namespace MisakiRocketPlugin
{

    public static class MwSkinEvents
    {
        public static void Init(SkinDef[] skins)
        {
            // Each entry names a bone by its slash-separated path from Armature, followed by two
            // Vector3 values and null. Vector3.one * 0.88f gives (0.88, 0.88, 0.88), and
            // Vector3.back * 0.1f gives (0, 0, -0.1). The two-argument Vector3 for spine2 leaves z
            // at 0. Armature/Root is an ancestor of every other listed path.
            var events = new MwSkinAdditions.EventSub(skins, new MwSkinAdditions.EventSubOptions() {
                boneTransformations = new BoneTransformation[]
                {
                new BoneTransformation( // Left Upper Arm
                "Armature/Root/Base/spine1/spine2/spine3/shoulder.L/upper_arm.L",
                Vector3.one * 0.88f,
                new Vector3(-0.15f, -0.1f, -0.1f),
                null),
                new BoneTransformation( // Left Hand
                "Armature/Root/Base/spine1/spine2/spine3/shoulder.L/upper_arm.L/forearm.L/hand.L",
                Vector3.one * 0.6f,
                Vector3.zero,
                null),
                new BoneTransformation( // Right Upper Arm
                "Armature/Root/Base/spine1/spine2/spine3/shoulder.R/upper_arm.R",
                Vector3.one * 0.88f,
                new Vector3(0, 0, -0.05f),
                null),
                new BoneTransformation( // Right Hand
                "Armature/Root/Base/spine1/spine2/spine3/shoulder.R/upper_arm.R/forearm.R/hand.R",
                Vector3.one * 0.6f,
                Vector3.zero,
                null),
                new BoneTransformation( // Left Leg
                "Armature/Root/Base/Pelvis/thigh.L",
                Vector3.one,
                Vector3.back * 0.1f,
                null),
                new BoneTransformation( // Right Leg
                "Armature/Root/Base/Pelvis/thigh.R",
                Vector3.one,
                Vector3.back * 0.02f,
                null),
                new BoneTransformation( // Spine 2
                "Armature/Root/Base/spine1/spine2",
                Vector3.one,
                new Vector3(-0.06f, -0.1f),
                null),
                new BoneTransformation( // Everything
                "Armature/Root",
                Vector3.one * 0.9f,
                Vector3.zero,
                null),
                    }
            });
            // The EventSub is held only in this local variable, and Init is the one call made on
            // it here.
            events.Init();
        }
    }
}
