/*
 * Describes the danger zones of one road cell and checks whether a player or chaser at a given
 * cell progress and lateral tilt fails them. The zones are a jump window, a duck window and two
 * lateral lean areas. Progress values appear to be fractions along the cell, since the code
 * mirrors them as 1 minus the value. The player check runs jump, duck, lean1 and then lean2, and
 * each later match overwrites the result, so the last failing check decides. The chaser check
 * covers only jump and duck. OnDrawGizmos draws the same zones in the scene view.
 */
using UnityEngine;

public class CellCollider : MonoBehaviour {
    public bool jumpActive;
    public float jumpStart;
    public float jumpSplat;
    public float jumpStumble;
    public float jumpEnd;
    public bool duckActive;
    public float duckStart;
    public float duckEnd;

    public bool lean1Active;
    public float lean1Start; 
    public float lean1End;
    public float lean1Left;
    public float lean1Right;
    public float lean1EdgeWidth;

    public bool lean2Active;
    public float lean2Start;
    public float lean2End;
    public float lean2Left;
    public float lean2Right;
    public float lean2EdgeWidth;
    public string splatSound=string.Empty;
    public bool canJumpOverDuck;
    private bool _hasStumbled1;
    private bool _hasStumbled2;
    /// <summary>
    /// Half-width of the player used in lean tests. The whole span tilt±0.05 must lie inside a
    /// region for it to count.
    /// </summary>
    private static float _playerRadiusX=.05f;
    private static float _playerRadiusZ=.1f;
    
    public CellCollider(){
    }
    
    /// <summary>
    /// getCollisionResult sets this stumble latch, and nothing in this class clears it, so at most
    /// one lean stumble is reported until it is reset through this property.
    /// </summary>
    public bool hasStumbled1{
        get {return _hasStumbled1; }
        set {_hasStumbled1 = value;}
    }

    public bool hasStumbled2{
        get {return _hasStumbled2; }
        set {_hasStumbled2 = value;}
    }

    public PlayerController.playerCollisionResult getCollisionResult(PlayerController player)
    {
        PlayerController.playerCollisionResult result = PlayerController.playerCollisionResult.none;
        
        //Check Jump
        if (jumpActive) {
            if (player.currentCell.type == RoadCell.cellType.I_Tile_Broken || player.currentCell.type == RoadCell.cellType.I_Tile_Switch){
                // On broken and switch tiles the jump window has three bands: start to splat is a
                // gap failure, splat to stumble is no failure, and stumble to end is a near miss.
                // At an exact boundary the later band's assignment wins.
                if (player.cellProgress>=jumpStart && player.cellProgress<=jumpSplat && player.currentAction != PlayerController.playerAction.jumping){
                    result = PlayerController.playerCollisionResult.noJumpGap;
                }
                if (player.cellProgress>=jumpSplat && player.cellProgress<=jumpStumble && player.currentAction != PlayerController.playerAction.jumping){
                    result = PlayerController.playerCollisionResult.none;
                }
                if (player.cellProgress>=jumpStumble && player.cellProgress<=jumpEnd && player.currentAction != PlayerController.playerAction.jumping){
                    result = PlayerController.playerCollisionResult.NoJumpGapOnlyJust;
                }
                // Catches frames that jump past jumpEnd without ever sampling inside the window.
                // With jumpEnd 0.6, a last frame at 0.55 and this frame at 0.65, the result is
                // noJumpGap when the player is not jumping. cellProgressAdvancedThisFrame also
                // admits the case where the previous progress value is not comparable.
                if (player.cellProgressLastFrame <= jumpEnd || player.cellProgressAdvancedThisFrame){
                    if (player.cellProgress > jumpEnd && player.currentAction != PlayerController.playerAction.jumping){
                        result = PlayerController.playerCollisionResult.noJumpGap;
                    }
                }
            }

             if (player.currentCell.type == RoadCell.cellType.I_Tile_Jump) 
             {
                // Jump tiles have a single band plus the same overshoot test, and any non-jumping
                // pass through them fails as an obstacle.
                if ((player.cellProgress>=jumpStart && player.cellProgress<=jumpEnd) 
                    || 
                    ( (player.cellProgressLastFrame <= jumpEnd || player.cellProgressAdvancedThisFrame) && player.cellProgress > jumpEnd)){
                    if (player.currentAction != PlayerController.playerAction.jumping){
                        result = PlayerController.playerCollisionResult.noJumpObstacle;
                    }
                }
             }
        }

        //Check Duck
        if (duckActive){
            if ((player.cellProgress>=duckStart && player.cellProgress<=duckEnd)
                ||
                ((player.cellProgressLastFrame <= duckEnd || player.cellProgressAdvancedThisFrame) && player.cellProgress > duckEnd))
            {
                // When canJumpOverDuck is set, jumping also clears the duck zone; otherwise only
                // sliding does.
                if (canJumpOverDuck){
                    if (player.currentAction != PlayerController.playerAction.jumping && player.currentAction != PlayerController.playerAction.sliding) {
                        result = PlayerController.playerCollisionResult.noDuck;
                    }
                }
                else{
                    if (player.currentAction != PlayerController.playerAction.sliding) {
                        result = PlayerController.playerCollisionResult.noDuck;
                    }
                }
            }
        }

        //Check Lean1
        float left;
        float right;
        float start;
        float end;
        if (lean1Active)
        {
            left = lean1Left;
            right = lean1Right;
            start = lean1Start;
            end = lean1End;
            //Flip Section if needed
            if (player.currentCell.type ==RoadCell.cellType.I_Tile_Half_R|| player.currentCell.type ==RoadCell.cellType.I_Tile_Half_Front_R || player.currentCell.type ==RoadCell.cellType.I_Tile_Half_Rear_R || player.currentCell.type == RoadCell.cellType.I_Tile_Half_Wide_R)
            {
                left = lean1Right * -1;
                right = lean1Left *-1;
                start =  1 -lean1Start;
                end =1-lean1End;
                // Mirroring reverses the order whenever start was below end, so the bounds are
                // rebuilt to keep start no greater than end.
                if (start > end){
                    start = 1-lean1End;
                    end =1-lean1Start;
                }
            }
            // Jumping normally exempts the player, but not on rear half tiles. The player must be
            // inside the progress window with the whole radius span between left and right.
            if ((player.currentAction != PlayerController.playerAction.jumping || player.currentCell.type ==RoadCell.cellType.I_Tile_Half_Rear_R || player.currentCell.type == RoadCell.cellType.I_Tile_Half_Rear_L) 
                && player.cellProgress >= start && player.cellProgress <= end 
                && player.tilt- _playerRadiusX >= left && player.tilt + _playerRadiusX <= right)
            {
                // The player is in an edge band when the whole span lies within lean1EdgeWidth of
                // either bound. For example, left -0.5, edge width 0.1 and tilt -0.46 give -0.41
                // <= -0.4. The first such hit reports a stumble, and later hits leave the result
                // unchanged.
                if ((player.tilt  + _playerRadiusX <= left +lean1EdgeWidth)|| (player.tilt  -_playerRadiusX >= right-lean1EdgeWidth))
                {
                    if (!_hasStumbled1 && (player.currentCell.type !=RoadCell.cellType.I_Tile_Half_Rear_R && player.currentCell.type != RoadCell.cellType.I_Tile_Half_Rear_L)){
                        _hasStumbled1 = true;
                        result = PlayerController.playerCollisionResult.noLeanStumble;
                    }
                }
                else
                    if (player.currentCell.type ==RoadCell.cellType.I_Tile_Half_Rear_R || player.currentCell.type == RoadCell.cellType.I_Tile_Half_Rear_L)
                {
                    // Inside the core of a rear half tile the failure is reported as an obstacle;
                    // elsewhere it is reported as a gap.
                    result = PlayerController.playerCollisionResult.noJumpObstacle;
                }

                else
                    result = PlayerController.playerCollisionResult.noJumpGap;
            }
        }

        if (lean2Active)
        {
            left = lean2Left;
            right = lean2Right;
            start = lean2Start;
            end = lean2End;
            //Flip Section if needed
            if (player.currentCell.type ==RoadCell.cellType.I_Tile_Half_R|| player.currentCell.type ==RoadCell.cellType.I_Tile_Half_Front_R || player.currentCell.type ==RoadCell.cellType.I_Tile_Half_Rear_R || player.currentCell.type == RoadCell.cellType.I_Tile_Half_Wide_R)
            {
                left = lean2Right * -1;
                right = lean2Left *-1;
                start =  1 -lean2Start;
                end =1-lean2End;
                if (start > end){
                    start = 1-lean2End;
                    end =1-lean2Start;
                }
            }
            if (player.currentAction != PlayerController.playerAction.jumping
                && player.cellProgress >= start && player.cellProgress <= end 
                && player.tilt- _playerRadiusX >= left && player.tilt + _playerRadiusX <= right)
            {
                // Lean2 uses the same edge test as lean1 but also sets and reads _hasStumbled1, so
                // a stumble in either lean area stops further stumbles in both. Jumping always
                // exempts the player here, and a core hit reports noLean.
                if ((player.tilt  + _playerRadiusX <= left +lean2EdgeWidth)|| (player.tilt  -_playerRadiusX >= right-lean2EdgeWidth))
                {
                    if (!_hasStumbled1){
                        _hasStumbled1 = true;
                        result = PlayerController.playerCollisionResult.noLeanStumble;
                    }
                }
                else
                    result = PlayerController.playerCollisionResult.noLean;
            }
        }

        return result;
    }

    /// <summary>
    /// Chaser version: it checks only plain band membership, with no overshoot test, no near-miss
    /// band and no lean areas.
    /// </summary>
    public PlayerController.playerCollisionResult getCollisionResult(ChaserController chaser)
    {
        PlayerController.playerCollisionResult result = PlayerController.playerCollisionResult.none;
        
        //Check Jump
        if (jumpActive) {
            if (chaser.currentCell.type == RoadCell.cellType.I_Tile_Broken || chaser.currentCell.type == RoadCell.cellType.I_Tile_Switch){
                if (chaser.cellProgress>=jumpStart && chaser.cellProgress<=jumpSplat && chaser.currentAction != ChaserController.chaserAction.jumping){
                    result = PlayerController.playerCollisionResult.noJumpGap;
                }
            }

             if (chaser.currentCell.type == RoadCell.cellType.I_Tile_Jump) 
             {
                if (chaser.cellProgress>=jumpStart && chaser.cellProgress<=jumpEnd) {
                    if (chaser.currentAction != ChaserController.chaserAction.jumping){
                        result = PlayerController.playerCollisionResult.noJumpObstacle;
                    }
                }
             }
        }

        //Check Duck
        if (duckActive){
            if (chaser.cellProgress>=duckStart && chaser.cellProgress<=duckEnd)
            {
                if (canJumpOverDuck){
                    if (chaser.currentAction != ChaserController.chaserAction.jumping && chaser.currentAction !=ChaserController.chaserAction.sliding )
                    {
                        result = PlayerController.playerCollisionResult.noDuck;
                    }
                }
                else{
                    if (chaser.currentAction != ChaserController.chaserAction.sliding )
                    {
                        result = PlayerController.playerCollisionResult.noDuck;
                    }
                }
            }
        }
        return result;
    }


    /// <summary>
    /// Maps progress values to positions through a temporary north-facing cell and draws them 0.8
    /// above the object. Jump and duck thresholds are drawn as two-unit bars with icons, and lean
    /// areas as rectangles with inner lines marking the edge bands. Lean areas are always drawn
    /// unmirrored.
    /// </summary>
    void OnDrawGizmos()
    {
        RoadCell cell = new RoadCell();
        cell.direction = RoadCell.cellDirection.north;

        if (jumpActive)
        {
            Vector3 v = transform.position + cell.getCellProgressPosition(jumpStart,RoadCell.cellDirection.north,RoadCell.cellDirection.north);
            v.y += .8f;
            Gizmos.DrawRay(v+Vector3.left,Vector3.right*2);
            Gizmos.DrawIcon(v,"ico_js.png");
            v = transform.position + cell.getCellProgressPosition(jumpSplat,RoadCell.cellDirection.north,RoadCell.cellDirection.north);
            v.y += .8f;
            Gizmos.DrawRay(v+Vector3.left,Vector3.right*2);
            Gizmos.DrawIcon(v,"ico_jh.png");
            v = transform.position + cell.getCellProgressPosition(jumpStumble,RoadCell.cellDirection.north,RoadCell.cellDirection.north);
            v.y += .8f;
            Gizmos.DrawRay(v+Vector3.left,Vector3.right*2);
            Gizmos.DrawIcon(v,"ico_jt.png");
            v = transform.position + cell.getCellProgressPosition(jumpEnd,RoadCell.cellDirection.north,RoadCell.cellDirection.north);
            v.y += .8f;
            Gizmos.DrawRay(v+Vector3.left,Vector3.right*2);
            Gizmos.DrawIcon(v,"ico_je.png");
        }

        if (duckActive)
        {
            Vector3 v = transform.position + cell.getCellProgressPosition(duckStart,RoadCell.cellDirection.north,RoadCell.cellDirection.north);
            v.y += .8f;
            Gizmos.DrawRay(v+Vector3.left,Vector3.right*2);
            Gizmos.DrawIcon(v,"ico_ds.png");
            v = transform.position + cell.getCellProgressPosition(duckEnd,RoadCell.cellDirection.north,RoadCell.cellDirection.north);
            v.y += .8f;
            Gizmos.DrawRay(v+Vector3.left,Vector3.right*2);
            Gizmos.DrawIcon(v,"ico_de.png");
        }

        if (lean1Active)
        {
            Vector3 start = transform.position + cell.getCellProgressPosition(lean1Start,RoadCell.cellDirection.north,RoadCell.cellDirection.north);
            Vector3 end = transform.position + cell.getCellProgressPosition(lean1End,RoadCell.cellDirection.north,RoadCell.cellDirection.north);

            start.y += .8f;
            end.y += .8f;

            Vector3 s1 = start;
            s1.x += lean1Left;
            Vector3 s2 = start;
            s2.x += lean1Right;
            Vector3 e1 = end;
            e1.x += lean1Left;
            Vector3 e2 = end;
            e2.x += lean1Right;
            Gizmos.DrawLine(s1,s2);
            Gizmos.DrawLine(e1,e2);
            Gizmos.DrawLine(s1,e1);
            Gizmos.DrawLine(s2,e2);
            Vector3 s1E = s1;
            s1E.x += lean1EdgeWidth;
            Vector3 e1E = e1;
            e1E.x += lean1EdgeWidth;
            Gizmos.DrawLine(s1E,e1E);
            Vector3 s2E = s2;
            s2E.x -= lean1EdgeWidth;
            Vector3 e2E = e2;
            e2E.x -= lean1EdgeWidth;
            Gizmos.DrawLine(s2E,e2E);
        }
        if (lean2Active)
        {
            Vector3 start = transform.position + cell.getCellProgressPosition(lean2Start,RoadCell.cellDirection.north,RoadCell.cellDirection.north);
            Vector3 end = transform.position + cell.getCellProgressPosition(lean2End,RoadCell.cellDirection.north,RoadCell.cellDirection.north);
            start.y += .8f;
            end.y += .8f;
            Vector3 s1 = start;
            s1.x += lean2Left;
            Vector3 s2 = start;
            s2.x += lean2Right;
            Vector3 e1 = end;
            e1.x += lean2Left;
            Vector3 e2 = end;
            e2.x += lean2Right;
            Gizmos.DrawLine(s1,s2);
            Gizmos.DrawLine(e1,e2);
            Gizmos.DrawLine(s1,e1);
            Gizmos.DrawLine(s2,e2);
            Vector3 s1E = s1;
            s1E.x += lean2EdgeWidth;
            Vector3 e1E = e1;
            e1E.x += lean2EdgeWidth;
            Gizmos.DrawLine(s1E,e1E);
            Vector3 s2E = s2;
            s2E.x -= lean2EdgeWidth;
            Vector3 e2E = e2;
            e2E.x -= lean2EdgeWidth;
            Gizmos.DrawLine(s2E,e2E);
        }
    }
}
