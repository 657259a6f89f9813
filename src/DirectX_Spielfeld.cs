/*
 * Renders the game field through a Direct3D device inside a Windows Forms control. OnCreateControl
 * switches off Windows Forms painting and creates the device. Each OnPaint clears the target,
 * opens a scene and a sprite batch, and calls neuzeichnen, which calls back into zeichne_bitmap,
 * schreibe, schreibe_mittig and zeichne_stabilität. Bitmaps are drawn only through textures that
 * Grafikliste_Bild_laden has stored in texturen. The deviceLost flag is set by the device's
 * DeviceLost event, cleared by Device_zurücksetzen, and decides whether a frame is attempted.
 */
using System;
using System.Collections.Generic;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using System.Threading;

namespace RTRSP2
{
    public class DirectX_Spielfeld : Spielfeld
    {
        private Microsoft.DirectX.Direct3D.Device dxDevice = null;
        private Microsoft.DirectX.Direct3D.PresentParameters presParams = null;
        /// <summary>
        /// Keyed by the Bitmap instance; a bitmap without an entry is silently not drawn, and each
        /// texture belongs to the current dxDevice.
        /// </summary>
        private Dictionary<Bitmap, Microsoft.DirectX.Direct3D.Texture> texturen = new Dictionary<Bitmap, Microsoft.DirectX.Direct3D.Texture>();

        private bool deviceLost = false;
        Microsoft.DirectX.Direct3D.Font font = null;
        VertexBuffer vertexBuffer = null;
        Sprite sprite = null;
        int weiß = Color.White.ToArgb();

        /// <summary>
        /// A 1x1 texture that zeichne_stabilität scales to any bar size.
        /// </summary>
        Microsoft.DirectX.Direct3D.Texture stabilitätsbalken;


        protected override void OnCreateControl()
        {
            // Use default implementation.
            base.OnCreateControl();

            
            // With no background erase and no Windows Forms double buffering, the window is filled
            // only by Present.
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, false);
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.Opaque | ControlStyles.AllPaintingInWmPaint, true);

            // Initialize Direct3D.
            InitialisiereD3D();
        }
        

        protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
        {
            // Zeichne alle Elemente, sofern Spiel geladen wurde, und das dxDevice nicht null ist
            if (Spiel != null && dxDevice != null)
            {
                // Prüfen, ob das Gerät lost ist
                if (deviceLost)
                    Device_zurücksetzen();

                // Ich auch noch mal
                if(!deviceLost)
                    try
                    {
                        // Reached only when no reset is pending or the reset above just succeeded.
                        dxDevice.Clear(Microsoft.DirectX.Direct3D.ClearFlags.Target | ClearFlags.ZBuffer,
                                        0, 1f, 0);

                        dxDevice.BeginScene();

                        sprite.Begin(SpriteFlags.None);

                        // All drawing callbacks run between sprite.Begin and sprite.End, since
                        // they draw through the sprite.
                        neuzeichnen();

                        sprite.End();

                        dxDevice.EndScene();
                        dxDevice.Present();
                    }
                    catch (DeviceLostException)
                    {
                        Device_zurücksetzen();  
                    }
                    catch (InvalidCallException icx)
                    {
                        int ergebnis;
                        // The cooperative-level result is shown to the user before the device is
                        // replaced.
                        dxDevice.CheckCooperativeLevel(out ergebnis);
                        MessageBox.Show(((ResultCode)ergebnis).ToString());
                        // Das neue Gerät bekommt dieselbe Einrichtung wie das erste, die Texturen werden neu erzeugt
                        dxDevice.Dispose();
                        InitialisiereD3D();
                        // Keys are copied first because the dictionary is cleared before
                        // Grafikliste_Bild_laden adds the entries back.
                        List<Bitmap> bilder = new List<Bitmap>(texturen.Keys);
                        texturen.Clear();
                        foreach (Bitmap bmp in bilder)
                            Grafikliste_Bild_laden(this, new Grafikliste.Bildladen_ereignis_args(bmp));
                }
            }
        }

        protected override void zeichne_bitmap(Bitmap bmp, System.Drawing.Point pos)
        {
            zeichne_bitmap(bmp, pos, 0);
        }

        protected override void schreibe_mittig(string text, System.Drawing.Point pos)
        {
            // Shifts by half the measured size so the text centre lands on pos; a 40x12 text at
            // (100,100) is drawn from (80,94).
            Rectangle größe = font.MeasureString(null, text, DrawTextFormat.Center, Color.White);
            font.DrawText(null, text, pos.X - größe.Width / 2,
                pos.Y -  größe.Height / 2, Color.White);

        }

        protected override void zeichne_bitmap(Bitmap bmp, System.Drawing.Point pos, float drehung)
        {
            if (bmp != null && texturen.ContainsKey(bmp))
            {
                Texture tex = texturen[bmp];

                // Rotation happens about the bitmap centre: move the centre to the origin, rotate
                // (degrees converted to radians), then move it to pos plus half the size, so an
                // unrotated bitmap's top-left sits at pos. For 32x32 at (100,50) the centre ends
                // at (116,66); halves use integer division.
                Matrix zentrieren = new Matrix();
                zentrieren.Translate(-bmp.Width / 2, -bmp.Height / 2, 0);


                Matrix drehen = new Matrix();
                drehen.RotateZ(drehung / 180 * (float)Math.PI);

                Matrix transMatrix = new Matrix();
                transMatrix.Translate(pos.X + bmp.Width / 2, pos.Y + bmp.Height / 2, 1f);

                sprite.Transform = zentrieren * drehen * transMatrix;
                sprite.Draw(tex, new Vector3(), new Vector3(0, 0, 0),
                    System.Drawing.Color.FromArgb(255, 255, 255, 255).ToArgb());
            }
        }

        protected override void zeichne_stabilität(System.Drawing.Point position, int breite, int höhe, float stabilität)
        {
            Matrix drehen = new Matrix();
            drehen.RotateZ(-0.46251225f);

            Matrix größe = new Matrix();
            // Scaling comes before rotation and translation, so the 1x1 texture becomes a
            // breite-by-höhe bar rotated about its own corner and placed at position.
            größe.Scale(breite - 0.5f, höhe, 1f);

            Matrix verschieben = new Matrix();
            verschieben.Translate(position.X + 0.5f, position.Y, 1f);

            sprite.Transform = größe * drehen * verschieben;
            // A translucent dark background bar at full width is drawn first, then the fill on top
            // of it.
            sprite.Draw(stabilitätsbalken, new Vector3(), new Vector3(0, 0, 0), Color.FromArgb(180, 0, 0, 0).ToArgb());

            größe = new Matrix();
            // stabilität is used as the filled fraction: 0.5 with breite 20 gives a 10-pixel fill.
            größe.Scale(stabilität * breite, höhe, 1f);
            
            sprite.Transform =  größe * drehen * verschieben;
            sprite.Draw(stabilitätsbalken, new Vector3(), new Vector3(0, 0, 0), Color.FromArgb(180, 255, 255, 255).ToArgb());

     
            
        }

        public override void schreibe(string text, System.Drawing.Point pos)
        {
            font.DrawText(null, text, pos, Color.White);
        }

        /// <summary>
        /// Tries to bring a lost device back, leaving deviceLost true on failure so the next
        /// OnPaint tries again.
        /// </summary>
        private void Device_zurücksetzen()
        {
            int ergebnis;
            dxDevice.CheckCooperativeLevel(out ergebnis);

            // Reset is attempted only for this particular result, after a one-second pause; a
            // result of 0 means the device is usable again, and any other result leaves the flag
            // as it is.
            if (ergebnis == -2005530519)
            {
                Thread.Sleep(1000);
                try
                {

                    Console.WriteLine("dxDevice.Reset();");
                    dxDevice.Reset(new Microsoft.DirectX.Direct3D.PresentParameters[] { presParams });

                    // Reset discards render and sampler states, so they are applied again.
                    SetupD3D();

                    deviceLost = false;
                }
                catch (InvalidCallException icx)
                {

                    deviceLost = true;
                    Console.WriteLine(icx.Message + " " + icx.ErrorString + " " + icx.ErrorCode);

                }
                catch
                {
                    deviceLost = true;
                }
            }
            else if (ergebnis == 0)
                deviceLost = false;
        }


        /// <summary>
        /// Builds presParams, the device, font, vertex buffer, sprite and bar texture. If the
        /// device cannot be created it tells the user and returns false; on first use dxDevice then
        /// stays null and OnPaint draws nothing.
        /// </summary>
        private bool InitialisiereD3D()
        {
            // Initialisierung der PresentParameter
            presParams = new PresentParameters();
            presParams.Windowed = true;
            presParams.PresentationInterval = PresentInterval.Immediate;
            presParams.BackBufferFormat = Format.X8R8G8B8;
            // The back buffer takes the client size at this moment, and OnResize does not change
            // it later.
            presParams.BackBufferWidth = ClientSize.Width;
            presParams.BackBufferHeight = ClientSize.Height;
            presParams.BackBufferCount = 2;
            presParams.SwapEffect = SwapEffect.Discard;
            presParams.EnableAutoDepthStencil = true;
            presParams.AutoDepthStencilFormat = DepthFormat.D24X8;
            presParams.MultiSample = MultiSampleType.None;
            presParams.MultiSampleQuality = 0;


            // Try using the default adapter with HAL support and
            // hardware vertex processing on a pure device.

            try
            {
                dxDevice = new Microsoft.DirectX.Direct3D.Device(0, Microsoft.DirectX.Direct3D.DeviceType.Hardware,
                    this, CreateFlags.HardwareVertexProcessing | CreateFlags.PureDevice, presParams);
            }
            catch (InvalidCallException icx)
            {
                MessageBox.Show("Konnte Direct3D nicht initialisieren");
                return false;
            }
            

            // Register some event handlers.
            dxDevice.DeviceReset += new System.EventHandler(dxDevice_DeviceReset);
            // DeviceLost only sets the flag; the reset itself runs from OnPaint.
            dxDevice.DeviceLost += new System.EventHandler(dxDevice_DeviceLost);

            SetupD3D();

            System.Drawing.Font schrift = new System.Drawing.Font("Arial", 10, System.Drawing.FontStyle.Bold);

            font = new Microsoft.DirectX.Direct3D.Font(dxDevice, schrift);

            
            vertexBuffer = new
                VertexBuffer(typeof(CustomVertex.TransformedTextured), 4,
                dxDevice, Usage.WriteOnly,
                VertexFormats.Position | VertexFormats.Texture1,
                Pool.Default);
            // Locking with size 0 maps the whole four-vertex buffer; the corners span -1 to 1 with
            // texture coordinates 0 to 1.
            CustomVertex.TransformedTextured[] vertex_array = vertexBuffer.Lock(0, 0) as CustomVertex.TransformedTextured[];
            vertex_array[0] = new CustomVertex.TransformedTextured(-1.0f, 1.0f, 0, 1, 0, 0);
            vertex_array[1] = new CustomVertex.TransformedTextured(1.0f, 1.0f, 0, 1, 1, 0);
            vertex_array[2] = new CustomVertex.TransformedTextured(-1.0f, -1.0f, 0, 1, 0, 1);
            vertex_array[3] = new CustomVertex.TransformedTextured(1.0f, -1.0f, 0, 1, 1, 1);
            vertexBuffer.Unlock();


            // Erstellt einen Sprite
            sprite = new Sprite(dxDevice);

            // The bar texture comes from a 1x1 bitmap of one fixed colour, written to memory as
            // BMP.
            Bitmap gefüllt = new Bitmap(1, 1);
            System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(gefüllt);
            g.Clear(Color.FromArgb(181, 230, 29));
            g.Dispose();

            MemoryStream speicher = new MemoryStream();
            gefüllt.Save(speicher, System.Drawing.Imaging.ImageFormat.Bmp);
            gefüllt.Dispose();
            // Rewinding is needed because Save leaves the position at the end, where TextureLoader
            // would find nothing to read.
            speicher.Position = 0;

            stabilitätsbalken = TextureLoader.FromStream(dxDevice, speicher);
            speicher.Dispose();

            return true;
        }

        private void dxDevice_DeviceLost(object sender, EventArgs e)
        {
            deviceLost = true;
        }

        private void dxDevice_DeviceReset(object sender, EventArgs e)
        {
            SetupD3D();
        }


        private void SetupD3D()
        {
            dxDevice.RenderState.DitherEnable = true;
            dxDevice.RenderState.CullMode = Cull.None;
            dxDevice.RenderState.Lighting = false;

            dxDevice.SamplerState[0].MinFilter = TextureFilter.Linear;
            dxDevice.SamplerState[0].MipFilter = TextureFilter.Linear;
            dxDevice.SamplerState[0].MagFilter = TextureFilter.Linear;

   
            // Standard alpha blending, so transparent texture parts show what lies beneath.
            dxDevice.RenderState.SourceBlend = Blend.SourceAlpha;
            dxDevice.RenderState.DestinationBlend = Blend.InvSourceAlpha;
            dxDevice.RenderState.AlphaBlendEnable = true;

            dxDevice.VertexFormat =
                VertexFormats.Position | VertexFormats.Diffuse |
                VertexFormats.Texture1;
        }





        /// <summary>
        /// Handles a Grafikliste load event by uploading e.Bitmap as a texture; a bitmap already
        /// present is encoded but not added twice.
        /// </summary>
        public void Grafikliste_Bild_laden(object sender, Grafikliste.Bildladen_ereignis_args e)
        {
            MemoryStream speicher = new MemoryStream();
            // PNG keeps the alpha channel, which the A8R8G8B8 texture format and the blending set
            // in SetupD3D rely on.
            e.Bitmap.Save(speicher, System.Drawing.Imaging.ImageFormat.Png);
            speicher.Position = 0;

            // Direct3D restores Pool.Managed textures after a Reset, so only the device recreation
            // in OnPaint has to reload them; point filtering and one mip level keep pixels as they
            // are.
            if (!texturen.ContainsKey(e.Bitmap))
                texturen.Add(e.Bitmap, TextureLoader.FromStream(dxDevice, speicher, e.Bitmap.Width,
                    e.Bitmap.Height, 1, 0, Format.A8R8G8B8, Pool.Managed, Filter.Point, Filter.Point, 0));
            speicher.Dispose();
        }


        /// <summary>
        /// Empty and without a base call, so no Resize event is raised and the back buffer keeps
        /// its initial size.
        /// </summary>
        protected override void OnResize(EventArgs eventargs)
        {
        }
    }

}
