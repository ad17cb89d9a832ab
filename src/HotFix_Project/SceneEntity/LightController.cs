/*
 * Declares a light controller whose OnInitLight hook performs no work.
 */
namespace HotFix_Project.SceneEntity
{
    public class LightController
    {
        public void OnInitLight()
        {
        }
    }
}
