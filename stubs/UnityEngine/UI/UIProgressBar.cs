// Stand-in for the third-party UI kit's UIProgressBar: a bar filled from 0 to 1.
namespace UnityEngine.UI
{
    public class UIProgressBar : MonoBehaviour
    {
        private float _fillAmount;

        public float fillAmount
        {
            get { return _fillAmount; }
            set { _fillAmount = System.Math.Clamp(value, 0f, 1f); }
        }
    }
}
