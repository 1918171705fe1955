using System.Windows.Media.Media3D;
using HelixToolkit.Wpf;

namespace NuiKinect.ViewModels
{
  /// <summary>
  /// This class raises no change notifications. Values set after the constructor will not reach
  /// bindings.
  /// </summary>
  public class HolographicDisplayDemoViewModel
  {
    public HolographicDisplayDemoViewModel()
    {
      {
        var modelGroup = new Model3DGroup();
        // The builder makes neither normals nor texture coordinates.
        var meshBuilder = new MeshBuilder(false, false);
        // Both boxes are merged into one mesh.
        meshBuilder.AddBox(new Point3D(0, 0, 1), 1, 2, 0.5);
        meshBuilder.AddBox(new Rect3D(0, 0, 1.2, 0.5, 1, 0.4));

        // Create a mesh from the builder (and freeze it)
        var mesh = meshBuilder.ToMesh(true);

        var greenMaterial = MaterialHelper.CreateMaterial(System.Windows.Media.Colors.Green);
        var redMaterial = MaterialHelper.CreateMaterial(System.Windows.Media.Colors.Red);
        var blueMaterial = MaterialHelper.CreateMaterial(System.Windows.Media.Colors.Blue);
        var yellowMaterial = MaterialHelper.CreateMaterial(System.Windows.Media.Colors.Yellow);

        // Add 3 models to the group (using the same mesh, that's why we had to freeze it)
        modelGroup.Children.Add(new GeometryModel3D { Geometry = mesh, Transform = new TranslateTransform3D(0, 0, 20), Material = greenMaterial, BackMaterial = yellowMaterial });
        // All three models share the frozen mesh. They differ only by an X offset of -2, 0 or 2
        // and by front colour.
        modelGroup.Children.Add(new GeometryModel3D { Geometry = mesh, Transform = new TranslateTransform3D(-2, 0, 20), Material = redMaterial, BackMaterial = yellowMaterial });
        modelGroup.Children.Add(new GeometryModel3D { Geometry = mesh, Transform = new TranslateTransform3D(2, 0, 20), Material = blueMaterial, BackMaterial = yellowMaterial });

        this.Model = modelGroup;
      }
      // These set three grid planes: facing +Z at y -15, facing -Y at z 15, and facing -Z at z 30.
      this.Normal1 = new Vector3D(0, 0, 1);
      this.Normal2 = new Vector3D(0, -1, 0);
      this.Normal3 = new Vector3D(0, 0, -1);
      this.CenterGrid1 = new Point3D(0, -15, 0);
      this.CenterGrid2 = new Point3D(0, 0, 15);
      this.CenterGrid3 = new Point3D(0, -15, 30);
    }
    public Model3D Model { get; set; }
    public Vector3D Normal1 { get; set; }
    public Vector3D Normal2 { get; set; }
    public Vector3D Normal3 { get; set; }
    public Point3D CenterGrid1 { get; set; }
    public Point3D CenterGrid2 { get; set; }
    public Point3D CenterGrid3 { get; set; }
  }
}
