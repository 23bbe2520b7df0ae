/*
 * Creates a QualityManager at three screen sizes and checks the quality level it picks. The size
 * is set back to 1280 by 720 before the check, and the level still matches, so the choice is made
 * when the component is added.
 */
using UnityEngine;
using Xunit;

namespace MultiSlot.Tests
{
    public class QualityTests
    {
        [Theory]
        [InlineData(1920, 1080, QualityProfile.High)]
        [InlineData(768, 1024, QualityProfile.Medium)]
        [InlineData(480, 320, QualityProfile.Low)]
        public void The_quality_level_follows_the_screen_size(int width, int height, QualityProfile quality)
        {
            Engine.Reset();
            TestManagers.NewData();
            Screen.width = width;
            Screen.height = height;
            new GameObject("QualityManager").AddComponent<QualityManager>();
            Screen.width = 1280;
            Screen.height = 720;
            Assert.Equal((int)quality, QualitySettings.GetQualityLevel());
        }
    }
}
