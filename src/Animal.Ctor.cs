using System.Collections.Generic;
using UnityEngine;

public partial class Animal
{
    /// <summary>
    /// The animal starts at the grid cell (row, column), just outside the board where its post
    /// stands, hidden until launchDelay has passed.
    /// </summary>
    public Animal(Board _board, int _wave, AnimalType _type, Dir _direction, float launchDelay, int _points, float _pitch, int _row, int _column)
        : base(new Rect(0, 0, Const.HEADING_FONT, Const.HEADING_FONT))
    {
        board = _board;
        wave = _wave;
        type = _type;
        direction = _direction;
        points = _points;
        pitch = _pitch;
        row = _row;
        column = _column;

        path = new List<Vector2>();
        pathIndex = 0;
        position = CellOrigin(row, column);
        target = position;
        Origin = position;

        animation = new AnimalView(type, new Rect(0, 0, Const.HEADING_FONT, Const.HEADING_FONT));
        AddSubview(animation);

        tsm = new TSM<AnimalState>();
        tsm.EnterStateDelegate = EnterState;
        tsm.ExitStateDelegate = ExitState;
        tsm.State = AnimalState.INVISIBLE;
        // A start time in the future keeps the state timer negative until the launch.
        tsm.Timer = FTTime.time + launchDelay;
    }

    /// <summary>
    /// Heads for the next food of the path, a (row, column) cell of the grid, which becomes the
    /// animal's cell.
    /// </summary>
    public void AssignNewTarget()
    {
        Vector2 cell = path[pathIndex];
        row = (int)cell.x;
        column = (int)cell.y;
        target = CellOrigin(row, column);
        pathIndex++;
    }

    /// <summary>
    /// The board position of a grid cell; the grid sits one tile in from the board's corner.
    /// </summary>
    private static Vector2 CellOrigin(int row, int column)
    {
        return new Vector2((column + 1) * Const.HEADING_FONT, (row + 1) * Const.HEADING_FONT);
    }
}
