/*
 * These tests check that equipping a skin through Game.Controller attaches its DynamicBone parts
 * under the model's bones with their physics settings. They also check that another skin removes
 * those parts again, and that the remaining parts still attach when one parent bone cannot be
 * found. All tests act on the same model, so each first applies the skin it needs rather than
 * relying on the state an earlier test left. Parts lists parts under inactive objects as well.
 */
using UnityEngine;
using Xunit;

namespace MisakiRocket.Tests
{
    public class DynamicSkinsTests
    {
        private static DynamicBone[] Parts() => Game.Model.GetComponentsInChildren<DynamicBone>(true);

        private static DynamicBone Part(string name) => Parts().Single(part => part.name == name);

        [Fact]
        public void Equipping_a_Misaki_skin_attaches_its_parts_under_their_bones()
        {
            Game.Controller.ApplySkin(1);

            // Of the 26 parts, 9 + 5 + 10 = 24 sit under spine2, spine3 and head. The remaining 2
            // sit under other bones, such as coatstrapL1 under upper_arm.L.
            Assert.Equal(26, Parts().Length);
            Assert.Equal(9, Parts().Count(part => part.transform.parent.name == "spine2"));
            Assert.Equal(5, Parts().Count(part => part.transform.parent.name == "spine3"));
            Assert.Equal(10, Parts().Count(part => part.transform.parent.name == "head"));

            var coat = Part("coat11B");
            Assert.Equal("spine2", coat.transform.parent.name);
            // The coat's root is its own transform, so its chain starts at the part itself.
            Assert.Same(coat.transform, coat.root);
            Assert.Equal((0.5f, 0.1f, 0.95f, 0f), (coat.damping, coat.elasticity, coat.stiffness, coat.inert));
            Assert.Equal(new[] { 0f, 0.6719477f, 0.8604318f, 1.000244f }, coat.stiffnessDistrib.keys.Select(key => key.time));
            Assert.Equal(new[] { 1f, 0.9783452f, 0.6342047f, 0.2929535f }, coat.stiffnessDistrib.keys.Select(key => key.value));
            Assert.Equal((WrapMode.ClampForever, WrapMode.ClampForever), (coat.stiffnessDistrib.preWrapMode, coat.stiffnessDistrib.postWrapMode));
            // A distribution curve the skin does not set stays null rather than becoming an empty
            // curve.
            Assert.Null(coat.dampingDistrib);

            var strap = Part("coatstrapL1");
            Assert.Equal("upper_arm.L", strap.transform.parent.name);
            Assert.Equal((0.4f, 0.1f, 0.866f, 0.5f), (strap.damping, strap.elasticity, strap.stiffness, strap.inert));
            Assert.Null(strap.stiffnessDistrib);

            var hair = Part("hair1");
            Assert.Equal("head", hair.transform.parent.name);
            Assert.Equal((0.5f, 0.1f, 0.9f), (hair.damping, hair.elasticity, hair.stiffness));
            Assert.Equal((Vector3.zero, Vector3.zero, Vector3.zero, DynamicBone.FreezeAxis.None), (hair.endOffset, hair.gravity, hair.force, hair.freezeAxis));
            Assert.Empty(hair.exclusions);
        }

        [Fact]
        public void Equipping_another_skin_removes_the_parts_attached_before()
        {
            Game.Controller.ApplySkin(1);
            Game.Controller.ApplySkin(0);
            Assert.Empty(Parts());

            Game.Controller.ApplySkin(1);
            Game.Controller.ApplySkin(2);
            Assert.Equal(26, Parts().Length);
            // As many distinct names as parts shows that skin 2's parts replaced skin 1's instead
            // of being added beside them.
            Assert.Equal(26, Parts().Select(part => part.name).Distinct().Count());
        }

        [Fact]
        public void A_missing_parent_bone_is_reported_and_the_other_parts_still_attach()
        {
            var head = Game.Bone("head");
            // Renaming the bone makes a lookup by the name head fail, as if the model had no such
            // bone.
            head.name = "headless";
            try
            {
                var log = Output.Capture(() => Game.Controller.ApplySkin(1));
                Assert.Contains("[Warning:MisakiRocket] Could not attach \"hair1.prefab\" to bone \"head\"", log);
                // There is one warning for each of the 10 parts meant for head, and 26 − 10 = 16
                // parts still attach.
                Assert.Equal(10, log.Split('\n').Count(line => line.StartsWith("[Warning:MisakiRocket]")));
                Assert.Equal(16, Parts().Length);
            }
            finally
            {
                head.name = "head";
                // Applying skin 0 removes the parts this test attached, so later tests do not see
                // them.
                Game.Controller.ApplySkin(0);
            }
        }
    }
}
