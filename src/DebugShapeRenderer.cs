using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CyberTanks
{
    /// <summary>
    /// Queues coloured lines and draws them all at once as a line list. Draw empties the queue, so
    /// shapes added after Draw in a frame are drawn in the next frame.
    /// </summary>
    public static class DebugShapeRenderer
    {
        static List<VertexPositionColor> vertices = new List<VertexPositionColor>();
        static GraphicsDevice graphics;
        static BasicEffect effect;

        public static void Initialize(GraphicsDevice graphicsDevice)
        {
            graphics = graphicsDevice;
            effect = new BasicEffect(graphicsDevice);
            effect.VertexColorEnabled = true;
            effect.World = Matrix.Identity;
        }

        public static void AddLine(Vector3 a, Vector3 b, Color color)
        {
            vertices.Add(new VertexPositionColor(a, color));
            vertices.Add(new VertexPositionColor(b, color));
        }

        public static void AddBoundingBox(BoundingBox box, Color color)
        {
            // GetCorners gives the near face (max Z) then the far face, each in the same winding.
            Vector3[] corners = box.GetCorners();
            for (int i = 0; i < 4; i++)
            {
                AddLine(corners[i], corners[(i + 1) % 4], color);
                AddLine(corners[i + 4], corners[(i + 1) % 4 + 4], color);
                AddLine(corners[i], corners[i + 4], color);
            }
        }

        public static void Draw(GameTime gameTime, Matrix view, Matrix projection)
        {
            if (vertices.Count > 0)
            {
                effect.View = view;
                effect.Projection = projection;
                effect.CurrentTechnique.Passes[0].Apply();
                graphics.DrawUserPrimitives(PrimitiveType.LineList, vertices.ToArray(), 0, vertices.Count / 2);
            }
            vertices.Clear();
        }
    }
}
