/*
 * Checks that switching skins through the skin controller reshapes selected bones. Skins 1 and 2
 * give the same shape, and applying a Misaki skin twice does not stack the change. Skin 0 returns
 * the bones to the snapshot taken first. A second test renames one bone so its path no longer
 * matches, and checks that the rest of the reshaping still happens.
 */
using UnityEngine;
using Xunit;

namespace MisakiRocket.Tests
{
    public class MwSkinAdditionsTests
    {
        private static readonly string[] boneNames = { "Root", "upper_arm.L", "hand.L", "thigh.R" };

        /// <summary>
        /// Snapshots follow the order of boneNames, so index 3 in the assertions is thigh.R.
        /// </summary>
        private static (Vector3 scale, Vector3 position)[] Shape() =>
            boneNames.Select(name => (Game.Bone(name).localScale, Game.Bone(name).localPosition)).ToArray();

        [Fact]
        public void Equipping_a_Misaki_skin_reshapes_the_bones_once_and_the_default_skin_puts_them_back()
        {
            // Starting from the default skin gives a known baseline for before.
            Game.Controller.ApplySkin(0);
            var before = Shape();

            Game.Controller.ApplySkin(1);
            var reshaped = Shape();
            Assert.Equal(Vector3.one * 0.9f, reshaped[0].scale);
            Assert.Equal(before[0].position, reshaped[0].position);
            Assert.Equal((Vector3.one * 0.88f, before[1].position + new Vector3(-0.15f, -0.1f, -0.1f)), reshaped[1]);
            Assert.Equal(Vector3.one * 0.6f, reshaped[2].scale);
            Assert.Equal(before[3].position + Vector3.back * 0.02f, reshaped[3].position);

            // Reapplying the same skin must not add the offsets again: thigh.R stays at before
            // plus back times 0.02, not 0.04.
            Game.Controller.ApplySkin(1);
            Assert.Equal(reshaped, Shape());

            Game.Controller.ApplySkin(0);
            Assert.Equal(before, Shape());

            Game.Controller.ApplySkin(2);
            Assert.Equal(reshaped, Shape());
            // Ends on the default skin so other tests start from the baseline.
            Game.Controller.ApplySkin(0);
        }

        [Fact]
        public void A_bone_path_the_model_lacks_is_passed_over()
        {
            Game.Controller.ApplySkin(0);
            var before = Shape();
            var thigh = Game.Bone("thigh.R");
            // With this name the thigh.R path matches nothing, so that entry must be passed over
            // without blocking the others.
            thigh.name = "thigh.Right";
            try
            {
                Game.Controller.ApplySkin(1);
                Assert.Equal(before[3], (thigh.localScale, thigh.localPosition));
                Assert.Equal(Vector3.one * 0.6f, Game.Bone("hand.L").localScale);
            }
            finally
            {
                // Restored in finally so a failed assertion does not leave the bone renamed for
                // other tests.
                thigh.name = "thigh.R";
                Game.Controller.ApplySkin(0);
            }
        }
    }
}
