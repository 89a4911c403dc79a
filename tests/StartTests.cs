/*
 * Checks how the two Misaki skins are appended to the rocket survivor's skin controller at start.
 * It covers their names, tokens and icons, their renderer materials and mesh replacements, the
 * parts they hide, and that the default skin is their base. Other tests load the display-name
 * strings and confirm the materials use the game shader. The last test runs the start against a
 * body spoiled in one of five ways and checks the logged warnings and the skin count left.
 */
using RoR2;
using UnityEngine.Rendering;
using Xunit;

namespace MisakiRocket.Tests
{
    public class StartTests
    {
        [Fact]
        public void The_start_appends_both_skins_with_their_looks()
        {
            var skins = Game.Controller.skins;
            // The default skin stays first, and the two Misaki skins are appended after it in this
            // order.
            Assert.Equal(new[] { "skinRocketDefault", "DefMisakiRocket", "DefMisakiRocketMaskDown" }, skins.Select(skin => skin.name));
            Assert.Equal(new[] { "DALMERA_SKIN_DEFMISAKIROCKET_NAME", "DALMERA_SKIN_DEFMISAKIROCKETMASKDOWN_NAME" }, skins.Skip(1).Select(skin => skin.nameToken));
            Assert.Equal(new[] { "DefMisakiRocketIcon", "DefMisakiRocketMaskDownIcon" }, skins.Skip(1).Select(skin => skin.icon.name));
            // Only the third mesh replacement differs between the two skins: mask up against mask
            // down.
            Assert.Equal(new[] { "MisakiMaskUpMesh", "MisakiMaskDownMesh" }, skins.Skip(1).Select(skin => skin.skinDefParams.meshReplacements[2].mesh.name));
            foreach (var skin in skins.Skip(1))
            {
                Assert.Same(Game.Model, skin.rootObject);
                Assert.Equal(new[] { skins[0] }, skin.baseSkins);
                Assert.Null(skin.unlockableDef);
                var skinParams = skin.skinDefParams;
                Assert.Equal(new[] { "MeshRocketDefault0Backpack", "MeshRocketDefault6Rocket", "MeshRocketDefault1Frag" }, skinParams.gameObjectActivations.Select(activation => activation.gameObject.name));
                // Every listed activation is false, so all three default parts are hidden while a
                // Misaki skin is worn.
                Assert.All(skinParams.gameObjectActivations, activation => Assert.False(activation.shouldActivate));
                // FragsAttached reuses the body material, so only two distinct materials exist
                // across the three renderers.
                Assert.Equal(new[] { "MeshRocketDefault4Body:matMisakiBody", "MeshRocketDefault3Launcher:matMisakiLauncher", "MeshRocketDefault2FragsAttached:matMisakiBody" },
                    skinParams.rendererInfos.Select(info => info.renderer.name + ":" + info.defaultMaterial.name));
                Assert.All(skinParams.rendererInfos, info => Assert.Equal(ShadowCastingMode.On, info.defaultShadowCastingMode));
                Assert.Equal(new[] { "MeshRocketDefault4Body:MisakiBodyMesh", "MeshRocketDefault3Launcher:MisakiLauncherMesh" },
                    skinParams.meshReplacements.Take(2).Select(replacement => replacement.renderer.name + ":" + replacement.mesh.name));
                Assert.Equal("MeshRocketDefault2FragsAttached", skinParams.meshReplacements[2].renderer.name);
                Assert.Empty(skinParams.lightReplacements);
                Assert.Empty(skinParams.minionSkinReplacements);
                Assert.Empty(skinParams.projectileGhostReplacements);
            }
            // A normal start must log no failure warning.
            Assert.DoesNotContain("Failed", Game.StartLog);
        }

        [Fact]
        public void LoadStrings_gives_the_display_names()
        {
            var language = new Language();
            language.LoadStrings();
            Assert.Equal("Imashino Misaki", language.GetLocalizedStringByToken("DALMERA_SKIN_DEFMISAKIROCKET_NAME"));
            Assert.Equal("Imashino Misaki (Mask Down)", language.GetLocalizedStringByToken("DALMERA_SKIN_DEFMISAKIROCKETMASKDOWN_NAME"));
        }

        [Fact]
        public void Both_materials_carry_the_game_shader()
        {
            // Distinct collapses the shared body material, which is why exactly two materials are
            // expected.
            var materials = Game.Controller.skins[1].skinDefParams.rendererInfos.Select(info => info.defaultMaterial).Distinct().ToList();
            Assert.Equal(2, materials.Count);
            Assert.All(materials, material => Assert.Equal("HGStandard", material.shader.name));
        }

        /// <summary>
        /// Each case names the defect passed to SpoiledStart.Run; {0} in the expected warning is
        /// filled with each skin name in turn.
        /// </summary>
        [Theory]
        [InlineData("body", "Failed to add \"{0}\" skin because \"RocketSurvivorBody\" doesn't exist")]
        [InlineData("ModelLocator", "Failed to add \"{0}\" skin to \"RocketSurvivorBody\" because it doesn't have \"ModelLocator\" component")]
        [InlineData("ModelSkinController", "Failed to add \"{0}\" skin to \"RocketSurvivorBody\" because it doesn't have \"ModelSkinController\" component")]
        [InlineData("renderer", "Field causing issue: Renderer Infos, element: 1\n[Warning:MisakiRocket] There is no renderer with the name \"MeshRocketDefault3Launcher\"")]
        [InlineData("skins", "Field causing issue: Base Skins, element: 0\n[Warning:MisakiRocket] Index 0 is out of bounds of skins array")]
        public void A_spoiled_body_is_reported_and_gets_no_skin(string defect, string warning)
        {
            // Line endings are normalised so the multi-line expected warnings, written with \n,
            // match on any platform.
            var log = SpoiledStart.Run(defect).Replace("\r\n", "\n");
            foreach (var skinName in new[] { "DefMisakiRocket", "DefMisakiRocketMaskDown" })
            {
                Assert.Contains($"[Warning:MisakiRocket] Failed to add \"{skinName}\" skin", log);
                Assert.Contains(string.Format(warning, skinName), log);
            }
            // The log must end with the remaining skin count: 1 (only the default) for most
            // defects, and 0 for the skins defect, which matches the out-of-bounds base-skin
            // warning.
            Assert.EndsWith("skins: " + (defect == "skins" ? 0 : 1) + "\n", log);
        }
    }
}
