namespace Assets.Game.Spells
{
    /// <summary>
    /// Head is 0, so an unset start mode means Head.
    /// </summary>
    public enum SpellStartMode
    {
        Head,//리모컨의 주인, 주문설계상 모든 주문의 step1,2가 모두 특별한 기능이 없을때 확장하여 쓸수 있음.
        Deploy,//플레이어가 포인팅한 위치에 전개함. 
        PlayerTower,//플레이어 타워
        OpponentTower,//봇 타워
        Passive,//ladder에서는 플레이어 주문을 이런식으로 자동 시전함. (회복,광폭화,먹기,멧돼지 무조건 자동시전)
        Drop,//컵 드롭
        Custom,
    }
}
