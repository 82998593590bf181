// Stands in for the Spine runtime (spine-csharp): a skeleton instance (Skeleton, Bone, Slot) and its
// attachments (Attachment, RegionAttachment, VertexAttachment, MeshAttachment). Own code written
// from the game's calls. Bones keep their setup pose (the plain skeleton data has no bone
// timelines); world transforms are the 2D affine products of each bone's translation, rotation and
// scale with its parent's.
using System;

namespace Spine
{
	public class Skeleton
	{
		readonly SkeletonData _data;
		internal readonly ExposedList<Bone> bones = new ExposedList<Bone>();
		readonly ExposedList<Slot> _slots = new ExposedList<Slot>();
		readonly ExposedList<Slot> _drawOrder = new ExposedList<Slot>();
		internal string skinName;
		internal float time;
		internal float r = 1, g = 1, b = 1, a = 1;

		public Skeleton(SkeletonData data) {
			_data = data;
			foreach (var boneData in data.bones) {
				Bone parent = boneData.parent == null ? null : FindBone(boneData.parent.name);
				bones.items.Add(new Bone(boneData, parent));
			}
			foreach (var slotData in data.slots) {
				var slot = new Slot(slotData, FindBone(slotData.boneData.name));
				_slots.items.Add(slot);
				_drawOrder.items.Add(slot);
			}
		}

		public SkeletonData Data {
			get { return _data; }
		}

		public ExposedList<Slot> Slots {
			get { return _slots; }
		}

		public ExposedList<Slot> DrawOrder {
			get { return _drawOrder; }
		}

		public float A {
			get { return a; }
			set { a = value; }
		}

		public Bone FindBone(string boneName) {
			foreach (var bone in bones.items) {
				if (bone.data.name == boneName) {
					return bone;
				}
			}
			return null;
		}

		public Slot FindSlot(string slotName) {
			foreach (var slot in _slots.items) {
				if (slot.data.name == slotName) {
					return slot;
				}
			}
			return null;
		}

		// The plain data has one set of attachments, so the skin only names it.
		public void SetSkin(string skinName) {
			this.skinName = skinName;
		}

		public void SetToSetupPose() {
			foreach (var bone in bones.items) {
				bone.SetToSetupPose();
			}
			_drawOrder.items.Clear();
			foreach (var slot in _slots.items) {
				slot.SetToSetupPose();
				_drawOrder.items.Add(slot);
			}
		}

		public void UpdateWorldTransform() {
			foreach (var bone in bones.items) {
				bone.UpdateWorldTransform();
			}
		}

		public void Update(float delta) {
			time += delta;
		}
	}

	public class Bone
	{
		internal readonly BoneData data;
		internal readonly Bone parent;
		internal float x, y, rotation, scaleX, scaleY;
		internal float a = 1, b, c, d = 1, worldX, worldY;

		internal Bone(BoneData data, Bone parent) {
			this.data = data;
			this.parent = parent;
			SetToSetupPose();
		}

		internal void SetToSetupPose() {
			x = data.x;
			y = data.y;
			rotation = data.rotation;
			scaleX = data.scaleX;
			scaleY = data.scaleY;
		}

		public float Rotation {
			get { return rotation; }
		}

		public float ScaleX {
			get { return scaleX; }
		}

		public float ScaleY {
			get { return scaleY; }
		}

		public float WorldX {
			get { return worldX; }
		}

		public float WorldY {
			get { return worldY; }
		}

		public float WorldRotationX {
			get { return (float)(Math.Atan2(c, a) * 180 / Math.PI); }
		}

		public float WorldScaleX {
			get { return (float)Math.Sqrt(a * a + c * c); }
		}

		public float WorldScaleY {
			get { return (float)Math.Sqrt(b * b + d * d); }
		}

		internal void UpdateWorldTransform() {
			double radians = rotation * Math.PI / 180;
			float cos = (float)Math.Cos(radians), sin = (float)Math.Sin(radians);
			float la = cos * scaleX, lb = -sin * scaleY, lc = sin * scaleX, ld = cos * scaleY;
			// A root bone takes no skeleton position, flip or scale and no shear, and no
			// constraint runs. Spine-csharp applies all of these.
			if (parent == null) {
				a = la;
				b = lb;
				c = lc;
				d = ld;
				worldX = x;
				worldY = y;
				return;
			}
			worldX = parent.a * x + parent.b * y + parent.worldX;
			worldY = parent.c * x + parent.d * y + parent.worldY;
			a = parent.a * la + parent.b * lc;
			b = parent.a * lb + parent.b * ld;
			c = parent.c * la + parent.d * lc;
			d = parent.c * lb + parent.d * ld;
		}

		public void LocalToWorld(float localX, float localY, out float worldX, out float worldY) {
			worldX = localX * a + localY * b + this.worldX;
			worldY = localX * c + localY * d + this.worldY;
		}
	}

	public class Slot
	{
		internal readonly SlotData data;
		internal readonly Bone bone;
		internal Attachment attachment;
		internal float a = 1;

		internal Slot(SlotData data, Bone bone) {
			this.data = data;
			this.bone = bone;
			SetToSetupPose();
		}

		internal void SetToSetupPose() {
			attachment = data.attachment;
			// Alpha returns to 1 rather than to the slot data's colour, which spine-csharp copies
			// back.
			a = 1;
		}

		public Bone Bone {
			get { return bone; }
		}

		public Attachment Attachment {
			get { return attachment; }
		}

		public float A {
			get { return a; }
		}
	}

	public abstract class Attachment
	{
		readonly string _name;

		protected Attachment(string name) {
			_name = name;
		}

		public string Name {
			get { return _name; }
		}
	}

	public class RegionAttachment : Attachment
	{
		internal float rotation, scaleX = 1, scaleY = 1, width, height;

		public RegionAttachment(string name) : base(name) {
		}

		public float X { get; internal set; }

		public float Y { get; internal set; }

		// The four corners in skeleton space: bottom left, top left, top right, bottom right.
		public void ComputeWorldVertices(Bone bone, float[] worldVertices, int offset, int stride = 2) {
			double radians = rotation * Math.PI / 180;
			float cos = (float)Math.Cos(radians), sin = (float)Math.Sin(radians);
			float hw = width * scaleX / 2, hh = height * scaleY / 2;
			float[] corners = { -hw, -hh, -hw, hh, hw, hh, hw, -hh };
			for (int i = 0; i < 4; i++) {
				float lx = X + corners[i * 2] * cos - corners[i * 2 + 1] * sin;
				float ly = Y + corners[i * 2] * sin + corners[i * 2 + 1] * cos;
				bone.LocalToWorld(lx, ly, out worldVertices[offset + i * stride], out worldVertices[offset + i * stride + 1]);
			}
		}
	}

	public abstract class VertexAttachment : Attachment
	{
		// x, y pairs in the slot's bone space.
		internal readonly float[] vertices;

		protected VertexAttachment(string name, float[] vertices) : base(name) {
			this.vertices = vertices;
		}

		public int WorldVerticesLength {
			get { return vertices.Length; }
		}

		/// <summary>
		/// Binds every vertex to the slot's bone alone and ignores any deform of the slot.
		/// Spine-csharp also handles weighted vertices and deform.
		/// </summary>
		public void ComputeWorldVertices(Slot slot, float[] worldVertices) {
			for (int i = 0; i + 1 < vertices.Length; i += 2) {
				slot.bone.LocalToWorld(vertices[i], vertices[i + 1], out worldVertices[i], out worldVertices[i + 1]);
			}
		}
	}

	public class MeshAttachment : VertexAttachment
	{
		public MeshAttachment(string name, float[] vertices) : base(name, vertices) {
		}
	}
}
