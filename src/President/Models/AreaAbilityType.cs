/*
 * Lists the kinds of area ability; NONE comes first, so it has the value zero.
 */
namespace President.Models
{
    public enum AreaAbilityType
    {
        NONE,
        
        // 買い取り価格変動
        BUYOUT_PRICE_CHANGE,
        
        // コマースの建物からログアウトコインを一定個回収
        COLLECT_LOGOUT_COIN_COMMERCE,
        
        METEORITE,
        
        // 移動料金変動
        MOVE_PRICE_CHANGE,
        }
}
