/*
 * Builds the car side of the scene: a PlayerCarLibrary with three car prefabs, a CarCameraUI with
 * its camera and pivot, and an inactive CarSelectScreen prefab. The screen's fields are filled by
 * name through Set, and the screen joins screenPrefabs. Car makes each prefab from physics parts,
 * stats and a CarMeshData holding a main and an outline mesh from BoxMesh, with a Body child
 * naming the main one. Popup wires a popup's animator, camera and collider root.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The cars: the library with its car prefabs (meshes packed as the editor would), the car camera
/// UI the carousel is shown in, and the car select screen with its popups. The carousel is
/// scrolled by moving "CarListScrollView" (what a drag does); a tap on "CarButton" acts on the
/// centred car.
/// </summary>
public static partial class Scene
{
    static void BuildCars()
    {
        var library = Add<PlayerCarLibrary>("PlayerCarLibrary");
        // Cars are listed with prices 0, 100 and 5000; the four numbers after the price are speed,
        // vitality, agility and rarity, each within 1 to 9.
        Set(library, "_cars", new List<PlayerCar>
        {
            Car("Car1", "Runner", 0, 3, 4, 5, 1),
            Car("Car2", "Pickup", 100, 5, 7, 4, 4),
            Car("Car3", "Rocket", 5000, 9, 5, 8, 9),
        });

        var cameraUI = Add<CarCameraUI>("CarCameraUI");
        cameraUI.transform.position = new Vector3(0, -100, 0);
        Set(cameraUI, "_camera", Add<Camera>("CarCamera", cameraUI.transform));
        Set(cameraUI, "_pivot", Obj("Pivot", cameraUI.transform).transform);

        var screen = Add<CarSelectScreen>("CarSelectScreen");
        var root = screen.transform;
        screen.showBackButton = screen.showWidgetGold = true;
        Set(screen, "_carNameTxt", Label("CarName", root, ""));
        Set(screen, "_currentCarIndexTxt", Label("CarIndex", root, ""));
        Set(screen, "_buyCarPriceTxt", Label("CarPrice", root, ""));
        var scrollView = Add<UIScrollView>("CarListScrollView", root);
        var grid = Add<UIGrid>("CarListGrid", scrollView.transform);
        grid.gameObject.AddComponent<UICenterOnChild>();
        Set(screen, "_carListScrollView", scrollView);
        Set(screen, "_carListGrid", grid);
        // _deltaX rises linearly from (-1, -6) to (1, 6), so an input of 0.5 gives 3; _scale peaks
        // at 1 at 0 and falls to 0.5 at -1 and 1.
        Set(screen, "_deltaX", AnimationCurve.Linear(-1, -6, 1, 6));
        Set(screen, "_scale", new AnimationCurve(new Keyframe(-1, 0.5f), new Keyframe(0, 1), new Keyframe(1, 0.5f)));
        Set(screen, "_carListFadeNode", Add<AnimatedColor>("CarListFade", root));
        Set(screen, "buyCarAnimator", Anim("BuyCarAnimator", root));
        Set(screen, "colliderPopUp", Obj("BuyPopupCollider", root, typeof(BoxCollider)));
        Set(screen, "carListDrag", Obj("CarListDrag", root, typeof(BoxCollider)));
        Set(screen, "_selectCarButton", Button("SelectCarButton", root));
        Set(screen, "_buyCarButton", Button("BuyCarButton", root));
        Set(screen, "_carButton", Button("CarButton", root));
        Set(screen, "randomCarBtn", Button("RandomCarButton", root));
        Set(screen, "_lockPop", Popup<CarSelectLock>("LockPopup", root));
        Popup<CarSelectLoading>("LoadingPopup", root);

        var indicators = Obj("Indicators", root);
        Set(screen, "_indicatorsRoot", indicators);
        foreach (var name in new[] { "speed", "hp", "agility", "rarity" })
        {
            var bar = Obj(name, indicators.transform);
            // Each bar gets children named '1' to '9', and its name picks the field, e.g. 'hp'
            // fills '_hpIndicatorRoot'.
            for (int i = 1; i <= 9; i++)
            {
                Obj(i.ToString(), bar.transform);
            }
            Set(screen, "_" + name + "IndicatorRoot", bar);
        }

        var randomCar = Add<RandomCarItem>("RandomCar");
        Set(randomCar, "_title", "Random car");
        Set(screen, "randomCarItemPrefab", Prefab<Store3DItem>(randomCar));

        screen.gameObject.SetActive(false);
        screenPrefabs.Add(Prefab<IScreen>(screen));
    }

    /// <summary>
    /// A popup with its animator, camera and the collider root its taps land on.
    /// </summary>
    static T Popup<T>(string name, Transform parent) where T : MonoBehaviour
    {
        // Animator, Camera and T sit on one object, so each GetComponent finds them on the popup
        // itself; the collider root is a child named after it plus 'Collider'.
        var popup = Obj(name, parent, typeof(Animator), typeof(Camera), typeof(T)).GetComponent<T>();
        Set(popup, "_animator", popup.GetComponent<Animator>());
        Set(popup, "_camera", popup.GetComponent<Camera>());
        Set(popup, "_colliderRoot", Obj(name + "Collider", popup.transform, typeof(BoxCollider)));
        return popup;
    }

    /// <summary>
    /// A car prefab: driving parts standing still until a run starts them, and a box-like body
    /// whose main and outline meshes are packed into its CarMeshData as the editor does.
    /// </summary>
    static PlayerCar Car(string name, string title, int price, int speed, int vitality, int agility, int rarity)
    {
        var car = Obj(name, null, typeof(Rigidbody), typeof(BoxCollider), typeof(CarController), typeof(CarMeshData), typeof(PlayerCar)).GetComponent<PlayerCar>();
        car.GetComponent<BoxCollider>().size = new Vector3(2, 1.5f, 4);
        car.GetComponent<CarController>().enabled = false;
        Set(car, "_title", title);
        Set(car, "_price", price);
        Set(car, "_indicatorValues", new PlayerCar.IndicatorValues { speed = speed, vitality = vitality, agility = agility, rarity = rarity });
        // The outline box is 0.1 larger on each axis than the 2 x 1.5 x 4 collider and main mesh,
        // and only the main mesh is built with UVs and colours.
        car.GetComponent<CarMeshData>().Init(BoxMesh(new Vector3(2, 1.5f, 4), true), BoxMesh(new Vector3(2.1f, 1.6f, 4.1f), false), name);
        // The Body refers to the main mesh by the car's name plus '.main', e.g. 'Car1.main'.
        Obj("Body", car.transform, typeof(MeshFilter), typeof(CarMeshRef), typeof(CarRenderer)).GetComponent<CarMeshRef>().Init(name + ".main");
        return Prefab(car);
    }

    /// <summary>
    /// A box of that size, four vertices a face; the main mesh also has UVs and colours.
    /// </summary>
    static Mesh BoxMesh(Vector3 size, bool main)
    {
        var vertices = new List<Vector3>();
        var normals = new List<Vector3>();
        var uv = new List<Vector2>();
        var colors = new List<Color32>();
        var triangles = new List<int>();
        foreach (var axis in new[] { Vector3.right, Vector3.up, Vector3.forward })
        {
            for (int side = -1; side <= 1; side += 2)
            {
                // Each axis and side of -1 or +1 gives one face: normal points out of it, u is the
                // axis with its components rotated one place (right gives forward, up gives right,
                // forward gives up), and w is perpendicular to both.
                var normal = axis * side;
                var u = new Vector3(axis.y, axis.z, axis.x);
                var w = Vector3.Cross(normal, u);
                int first = vertices.Count;
                for (int k = 0; k < 4; k++)
                {
                    // Corner k goes round the face as (a, b) = (-1,-1), (1,-1), (1,1), (-1,1), and
                    // each corner is scaled by half the size, e.g. z of -2 or 2 for a depth of 4.
                    float a = k == 1 || k == 2 ? 1 : -1, b = k < 2 ? -1 : 1;
                    vertices.Add(Vector3.Scale(normal + u * a + w * b, size * 0.5f));
                    normals.Add(normal);
                    uv.Add(new Vector2((a + 1) / 2, (b + 1) / 2));
                    // Green is 40 on the -1 side and 160 on the +1 side, so opposite faces differ
                    // in colour.
                    colors.Add(new Color32(220, (byte)(100 + 60 * side), 40, 255));
                }
                // Indices are offset by first, the vertex count before this face, so six faces
                // give 24 vertices and 36 indices.
                triangles.AddRange(new[] { first, first + 1, first + 2, first, first + 2, first + 3 });
            }
        }
        var mesh = new Mesh();
        mesh.vertices = vertices.ToArray();
        mesh.normals = normals.ToArray();
        if (main)
        {
            mesh.uv = uv.ToArray();
            mesh.colors32 = colors.ToArray();
        }
        // Triangles are assigned after the vertices, since Unity checks each index against the
        // vertex count already set.
        mesh.triangles = triangles.ToArray();
        return mesh;
    }
}
