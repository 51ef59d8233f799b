// The tutorial chunk prefab (CustomModulesAssets.tutorialChunk): 38 rows with the TutorialManager, its stages, hint triggers and dangers.
using UnityEngine;
using Kind = TriggerBoxGUI.TutorialTriggerType;

/// <summary>
/// The chunk sits at the board's origin, rows z = 0 .. -37; the run starts at z = 3. Ten stages of
/// four rows, each ended by a GoToNextTutorial trigger across the board. The dangers stand off the
/// middle lane, so walking straight up (UpArrow) passes them; the last stage ends the module.
/// </summary>
public static class Tutorial
{
    const int STAGES = 10;

    public static void BuildChunk()
    {
        GameObject chunk = Assets.Add(Builder.Go("TutorialChunk"));
        TutorialManager manager = chunk.AddComponent<TutorialManager>();
        Builder.Go("Floor", chunk).AddComponent<MeshRenderer>();

        for (int i = 0; i < STAGES; i++)
        {
            // Stage 0 starts where the run starts; stage i starts one row past the trigger that ends stage i - 1.
            float start = i == 0 ? 3 : -4 * (i - 1) - 1;
            TutorialModule stage = new TutorialModule();
            stage.tutorialFocusPoint = Builder.Go("Focus " + i, chunk).At(0, 0, start - 2).transform;
            stage.startPosition = Builder.Go("Start " + i, chunk).At(0, 0, start).Tag("Wall").transform;
            Builder.Box(stage.startPosition.gameObject, 1f, 2f, 1f, false, false);
            manager.tutorialModules.Add(stage);
            if (i < STAGES - 1) Trigger(chunk, Kind.GoToNextTutorial, -4 * i);
        }

        Trigger(chunk, Kind.TutorialSignTapOn, 3);
        Trigger(chunk, Kind.TutorialSignTapOff, 2);
        Trigger(chunk, Kind.TutorialSignSwipeOn, -1);
        Trigger(chunk, Kind.TutorialSignSwipeOff, -3);
        Trigger(chunk, Kind.TutorialSwipeLeftOn, -5);
        Trigger(chunk, Kind.TutorialSwipeLeftOff, -6);
        Trigger(chunk, Kind.TutorialSwipeDownOn, -7);
        Trigger(chunk, Kind.TutorialSwipeDownOff, -8);
        Trigger(chunk, Kind.TutorialThumpUp, -33);
        Trigger(chunk, Kind.TutorialDoneCheer, -34);
        Trigger(chunk, Kind.EndTutorialTrials, -35);

        // Stage 3: bombs; 5: spikes; 6: enemies; 7: arrows; 8: the pole.
        manager.bombPositions.Add(Builder.Go("BombPosition", chunk).At(2, 0, -10).transform);
        manager.bombPositions.Add(Builder.Go("BombPosition", chunk).At(-2, 0, -11).transform);
        manager.spikes = new[] { Prefabs.SpikeTile("Spikes", chunk.transform), Prefabs.SpikeTile("Spikes", chunk.transform) };
        manager.spikes[0].gameObject.At(2, 0, -18);
        manager.spikes[1].gameObject.At(-2, 0, -19);
        manager.enemies = new[] { Prefabs.Enemy("Enemy", chunk.transform, EnemyType.circleCamp) };
        manager.enemies[0].gameObject.At(1, 0, -22);
        manager.arrowsDown = new[] { Prefabs.ArrowTile("ArrowDown", chunk.transform) };
        manager.arrowsDown[0].gameObject.At(0, 0, -26);
        manager.arrowsLeft = new[] { Prefabs.ArrowTile("ArrowLeft", chunk.transform) };
        manager.arrowsLeft[0].gameObject.At(2, 0, -27);
        manager.dangerPole = Prefabs.PoleTile("Pole", chunk.transform);
        manager.dangerPole.gameObject.At(2, 0, -30);
    }

    static void Trigger(GameObject chunk, Kind kind, float z)
    {
        GameObject go = Builder.Go(kind.ToString(), chunk).At(0, 0, z);
        Builder.Box(go, 5f, 0.8f, 0.8f, true);
        TriggerBoxGUI trigger = go.AddComponent<TriggerBoxGUI>();
        trigger.type = kind;
        trigger.disableOnUse = true;
    }
}
