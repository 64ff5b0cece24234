using UnityEngine;

/// <summary>
/// Eine Klasse, die alle Funktionen eines LevelControllers leicht machen soll
/// </summary>
public class LevelController_EmptyGame : LevelController
{

    public override void reset()
    {
        base.reset();

        
    }

    public override void start()
    {
        // Reset first, so every start, including a restart after a fail, begins from cleared state
        // before base.start runs.
        this.reset();
        base.start();

       
    }

    public override void end()
    {
        base.end();

    }

    public override void success()
    {
        base.success();
        this.end();

     
    }

    public override void fail()
    {
        base.fail();
        this.end();

    }


   
}
