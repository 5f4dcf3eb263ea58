using Assets.QuaneRio.FixedPoint;

namespace Assets.QuaneRio.MathLib
{
    /// <summary>
    /// Wrapper class for Fixed32[2]
    /// 계학형의 interface를 해결하고 배열보다는 구조체가 다방면으로 유리함
    /// </summary>
    public struct Fixed32Tuple
    {
        public Fixed32 first;
        public Fixed32 second;

        public Fixed32Tuple(Fixed32 first, Fixed32 second)
        {
            this.first = first;
            this.second = second;
        }
    }
}
