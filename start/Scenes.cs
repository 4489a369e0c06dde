// The start's scene list, as Unity's build settings hold it: 0 the city, 1 the zombie level.
// Every build starts from the same random seed, so that a run repeats.
using UnityEngine;

public static class Scenes
{
    public const int Seed = 1;

    public static void Register()
    {
        Host.RegisterScene(0, () =>
        {
            Random.InitState(Seed);
            CityScene.Build();
        });
        Host.RegisterScene(1, () =>
        {
            Random.InitState(Seed);
            ZombieScene.Build();
        });
    }
}
