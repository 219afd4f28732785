/// <summary>
/// Data for one level. Bricks is a 2D grid of brick types.
/// </summary>
public class Level
{
    public string Name { get; set; }
    public int Number { get; set; }
    public EnemyPaddleType EnemyPaddle { get; set; }
    public BrickType[,] Bricks { get; set; }
}
