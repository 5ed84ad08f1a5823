namespace Assets.Scripts.Constants
{
    /// <summary>
    /// 场景名，ToString() 即场景名。
    /// </summary>
    public enum GameScene
    {
        Main
    }
}
