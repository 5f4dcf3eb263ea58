namespace Assets.Game.UI.Loadings
{
    enum LoadingViewType
    {
        /// <summary>
        /// Simple is 0, the value an unassigned LoadingViewType holds.
        /// </summary>
        Simple,// 스프라이트 붙은 3D 로딩 뷰
        Gamepad,// 캔버스 올레이 게임패드 로딩 뷰
    }
}
