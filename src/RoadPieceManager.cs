	/*
	 * Builds an endless road by recycling a fixed ring of five ground pieces, plus four pairs of
	 * roadside trees, as the camera moves forward. pieceStatus_ splits the road into segments,
	 * each with a piece type and a piece count, and the segments are visited in a loop. A recycled
	 * piece is placed at the far end and is replaced by a new object if its type has to change.
	 * Shortly before a segment ends, a hole object is shown over its last pieces, and the tree
	 * logic jumps past that stretch. Initial must run once before Restart; after that,
	 * OnCameraMove drives everything.
	 */
	using UnityEngine;
	using System;
	using Array = UnityScript.Lang.Array;
	
	[Serializable] public class RoadPieceManager {
		[Serializable]
		public enum PieceType {
			ROAD_NORMAL, // 正常路
			ROAD_SHATAN, // 沙滩
			ROAD_FETURE, // 荒漠
			ROAD_MUD, // 泥泞
			ROAD_ICE, // 冰面
		};
		
		/// <summary>
		/// Holds one shared material per piece type. CreateRoadPieceObj creates each one lazily,
		/// and the array is indexed by type.
		/// </summary>
		Material[] pieceMat_;      // Material.SetTexture 会修改所有的引用改RenderTexture的object     
		
		/// <summary>
		/// Maps piece type to ground mesh index. Every entry is 0, so all types share ground mesh 0
		/// and differ only by texture.
		/// </summary>
		Array sceneIndexs_ = new Array(new object[] { 0, 0 , 0, 0, 0 });
		
		/// <summary>
		/// Holds the drawPieceCount_ live piece objects as a ring addressed by roadPieceIdx_.
		/// roadPieceType_ stores each slot's type at the same index.
		/// </summary>
		Array roadPieces_    = new Array();
		Array roadPieceType_ = new Array();
		
		/// <summary>
		/// Both offsets advance by piecePitch_ per recycled piece, so after InitRoadPiece they stay
		/// 590 apart. max is the z where the next recycled piece goes.
		/// </summary>
		int minSceneOffset_  = 0;
		int maxSceneOffset_  = 0;
		
		int drawPieceCount_  = 5;
		int roadPieceIdx_    = 0;
		
		// 路片
		int piecePitch_      = 118;
		int halfPiecePitch_  = 59;
		
		// piecePitch_ = pieceModelLength (113) + roadEdgeExpand*2 (5)
		
		int pieceStatusElemSize_;
		int[] pieceStatus_;     // 与赛道一一对应， [ pieceType, maxIndexNum ] size = 2
		
		int pieceStatusNum_; // 路段数量
		
		/// <summary>
		/// Counts pieces placed in the current segment. When it reaches the segment's count, the
		/// next recycle rolls into the next segment.
		/// </summary>
		int curPieceNum_ = 0;          // 已经绘制过的piece数量
		int curPieceStatusIdx_ = 0;
		
		int reviseOffsetRange_ = 3776;
		
		/// <summary>
		/// Shared scratch vector for positions. Pieces and the hole are placed by setting only its
		/// z, so x and y must be 0 again after every other use.
		/// </summary>
		Vector3 dumyPos_        = Vector3.zero;
		
		public GameObject roadParentObj_; // 用来统一管理赛道的所有相关对象
		
		GameObject       roadHole_;
		int              roadHoleSize_ = 3; // 路片数量
		/// <summary>
		/// The z of the hole's far end. The hole hides once the camera passes this point by more
		/// than half a pitch.
		/// </summary>
		int              roadHoleEndZ_ = 0;
		
		//////// 这部分逻辑可以放在一个文件里面，但是开发伊始我们认为会分成2个文件来处理
		// 新方式： 树的生成 要求必须在路片生成后进行，避免避开路洞
		
		GameObject treeParentObj_;
		/// <summary>
		/// Trees are stored as pairs: entries 2k and 2k+1 are the left and right tree of pair k,
		/// and pairs are recycled in order by treePairIdx_.
		/// </summary>
		Array      allRoadTrees_   = new Array();         // all road tree objects
		
		int firstTreeDistZ_ = 0;
		int lastTreeDistZ_  = 0;
		int newRoadTreeBegDistZ_ = 0; // 新方式： 大间距 洞后的第一颗树的位置
		/// <summary>
		/// Records the piece number, counted from newRoadTreeBegDistZ_, under the last placed pair.
		/// lastTreePitchStatusIdx_ tracks the trees' own segment, separately from the pieces'
		/// segment.
		/// </summary>
		int lastTreePitchIdx_ = 0;
		int lastTreePitchStatusIdx_ = 0; // 新方式
		int treePairIdx_ = 0;    // 交替生成的树的pair的索引
		
		int startTreeDistZ_    = 10;    // look down
		int roadSideTreeNum_   = 4;     // look down
		int roadTreeInterval_  = 50;    // 行驶方向上，相邻的树的距离
		int roadSideLocPosX_   = 20;    // 树的位置偏移
		int roadTreeSideOffsetX = 5;    // 沿着右边偏移量
		
		ResourceManager resourceMng_;       // config
		
		GameObject roadObstruc_;
		
		//////////////////////////////////////////////
		
		public virtual void  Initial (){
			// The table holds two ints per segment, type then piece count. Here four segments of
			// 63 pieces with types 0 to 3 repeat in a loop, so pieceStatusNum_ becomes 4.
			pieceStatusElemSize_ = 2;
			
			pieceStatus_ = new int[] {
				0,  63,
				1,  63,
				2,  63,
				3,  63
			};
			
			
			pieceStatusNum_ = pieceStatus_.Length / pieceStatusElemSize_;
			
			// Indexed by piece type, so every type in pieceStatus_ must be below pieceStatusNum_.
			pieceMat_ = new Material[pieceStatusNum_];
			
			resourceMng_ = GameManager.GetSingleton().GetResourceMng();
			
			
			// All road, hole, obstacle and tree objects hang under this parent, which is itself
			// placed under the resource manager's world object.
			roadParentObj_ = new GameObject("road");
			roadParentObj_.transform.parent = resourceMng_.GetWorldObject().transform;
			
			// 赛道洞
			roadHole_ = UnityEngine.Object.Instantiate(resourceMng_.GetRoadHole()) as GameObject;
			roadHole_.name = "hole";
			roadHole_.transform.parent = roadParentObj_.transform;
			SetRoadHoleVisible(false);
			
			// 障碍物
			roadObstruc_ = UnityEngine.Object.Instantiate(resourceMng_.GetRoadObstruct()) as GameObject;
			roadObstruc_.name = "obstruc";
			roadObstruc_.transform.parent = roadParentObj_.transform;
			
			// tree 部分
			treeParentObj_ = new GameObject("tree");
			treeParentObj_.transform.parent = roadParentObj_.transform;
		}
		
		
		/// <summary>
		/// Called with the camera's z travel on each move. It recycles pieces first, then moves the
		/// obstacle to the camera's z, then updates the hole and the trees.
		/// </summary>
		public virtual void  OnCameraMove ( float cameraMoveDist ){
			// 行驶逻辑可以这样理解：无限的赛道片会一直向后移动，而列车不动。列车永远都在小段确定范围的赛道片内行驶。
			float distance = cameraMoveDist - minSceneOffset_;
			
			// Pieces are recycled only once the camera is more than one and a half pitches past
			// minSceneOffset_, and then one per whole pitch covered. Example: min 0 and camera at
			// 180 gives 180 > 177, so one recycle moves slot 0 to z 590, min becomes 118 and max
			// 708.
			if (distance > 0 && distance > piecePitch_+halfPiecePitch_){
				int offsetNum = (int)(distance/piecePitch_);
				int index     = roadPieceIdx_;
				
				for (int i = 0; i < offsetNum; ++i) {
					UpdateRoadPiece(index);
					index = (index+1)%drawPieceCount_;
				}
				
				roadPieceIdx_ = index;
			}
			
			// 障碍物
			dumyPos_ = roadObstruc_.transform.position;
			dumyPos_.z = cameraMoveDist;
			roadObstruc_.transform.position = dumyPos_;
			// Resetting keeps the obstacle's x and y from leaking into later piece placement
			// through the shared vector.
			dumyPos_ = Vector3.zero;
			
			// 赛道洞
			UpdateRoadHole(cameraMoveDist);
			
			// 行道树
			UpdateRoadTree(cameraMoveDist);
		}
		
		// 摄像机移动回调函数， 用来控制地图片的创建与偏移
		public virtual void  UpdateRoadPiece ( int index ) {
			// Moves the piece in ring slot index to maxSceneOffset_. While the current segment
			// still has room, the piece takes the segment's type. Once curPieceNum_ reaches the
			// segment's count, the piece takes the next segment's type, the count restarts at 1
			// and curPieceStatusIdx_ advances cyclically. A slot whose stored type differs gets a
			// new object, because mesh and material depend on type.
			int pieceType     = GetRoadPieceType(index);
			GameObject roadPieceObj_ = null;
			GameObject pieceTypeObj_ = null;
			MeshRenderer pieceTypeMR = null;
			
			if (curPieceNum_ < GetCurPieceMaxNum()) { // 隧道还有空余
				roadPieceObj_ = roadPieces_[index] as GameObject;
				int curPieceType = GetCurPieceType();
				
				if (pieceType != curPieceType) {
					pieceTypeObj_ = roadPieces_[index] as GameObject;
					roadPieceObj_ = CreateRoadPieceObj(curPieceType);
					roadPieceObj_.transform.parent = roadParentObj_.transform;
					
					// Splice replaces the entry in place, so ring slots stay aligned with
					// roadPieceType_.
					roadPieces_.Splice(index, 1, new object[] { roadPieceObj_ });
					
					UnityEngine.Object.DestroyObject(pieceTypeObj_);
					
					pieceTypeMR = (roadPieceObj_.GetComponent("MeshRenderer") as MeshRenderer);
					// Setting the texture on the shared material changes every piece of that type,
					// not only this one.
					pieceTypeMR.sharedMaterial.SetTexture("_MainTex", GetPieceTypeTexture(curPieceType));
					roadPieceType_[index] = curPieceType;
				}
				
				dumyPos_.z = maxSceneOffset_;
				
				roadPieceObj_.transform.position = dumyPos_;
				
				curPieceNum_ ++;
			}
			else {
				roadPieceObj_ = roadPieces_[index] as GameObject;
				int nextPieceType = GetNextPieceType();
				
				if (pieceType != nextPieceType) {
					pieceTypeObj_ = roadPieces_[index] as GameObject;
					roadPieceObj_ = CreateRoadPieceObj(nextPieceType);
					roadPieceObj_.transform.parent = roadParentObj_.transform;
					
					roadPieces_.Splice(index, 1, new object[] { roadPieceObj_ });
					
					UnityEngine.Object.DestroyObject(pieceTypeObj_);
					
					pieceTypeMR = (roadPieceObj_.GetComponent("MeshRenderer") as MeshRenderer);
					pieceTypeMR.sharedMaterial.SetTexture("_MainTex", GetPieceTypeTexture(nextPieceType));
					roadPieceType_[index] = nextPieceType;
				}
				
				dumyPos_.z = maxSceneOffset_;
				roadPieceObj_.transform.position = dumyPos_;
				
				curPieceNum_       = 1;
				// With four segments, index 3 wraps to 0, so the road loops back to type 0.
				curPieceStatusIdx_ = (curPieceStatusIdx_ + 1) % pieceStatusNum_;
			}
			
			// Both bounds move by one pitch per recycled piece, which keeps them five pitches
			// apart.
			maxSceneOffset_ += piecePitch_;
			minSceneOffset_ += piecePitch_;
		}
		
		// 进入弯道、桥
		public virtual void  SetRoadHoleVisible ( bool visible ) {
			if(null == roadHole_) return;
			// Visibility uses both the active flag and height: the hole is shown at y 0 and hidden
			// at y 500, keeping its z in both cases.
			roadHole_.active = visible;
			
			if (visible) {
				dumyPos_.y = 0;
				
				dumyPos_.z = roadHole_.transform.position.z;
				
				roadHole_.transform.position = dumyPos_;
			}
			else {
				dumyPos_.y = 500; // 隐藏赛道洞
				
				dumyPos_.z = roadHole_.transform.position.z; // 会有一次位移的机会，所以这句话不能删除
				
				roadHole_.transform.position = dumyPos_;
				dumyPos_.y = 0; // 会有一次位移的机会，所以这句话不能删除
			}
		}
		
		
		// 隧道进入后，第几段赛道后出现。
		public virtual void  UpdateRoadHole ( float cameraMoveDist ){
			// The hole appears when the current segment has exactly roadHoleSize_ pieces left to
			// place; with 63 and 3, that is when curPieceNum_ is 60. It is set 2 units before
			// maxSceneOffset_, where the next piece goes, so it covers the segment's last three
			// pieces. roadHoleEndZ_ is that z plus 354.
			if (!roadHole_.active) {
				int maxPieceNum = GetCurPieceMaxNum();
				
				if (curPieceNum_ == maxPieceNum - roadHoleSize_ ) {
					// 显示洞
					SetRoadHoleVisible(true);
					
					dumyPos_.z = maxSceneOffset_-2;
					
					roadHole_.transform.position = dumyPos_;
					
					roadHoleEndZ_ = (int)(dumyPos_.z + roadHoleSize_ * piecePitch_);
					
					RoadHoleObj roadHoleObj = (roadHole_.GetComponent("RoadHoleObj") as RoadHoleObj);
					
					roadHoleObj.UpdateLightColor();
				}
			}
			else { // 如果洞和列车相遇，那么隐藏洞
				// Hides once the camera is more than 59, half a pitch, beyond roadHoleEndZ_.
				if (roadHole_.active && !((cameraMoveDist - roadHoleEndZ_) <= halfPiecePitch_) ) {
					SetRoadHoleVisible(false);
				}
			}
		}
		
		
		// pt = road piece type
		public virtual int GetCurPieceType (){
			return pieceStatus_[curPieceStatusIdx_ * pieceStatusElemSize_];
		}
		
		/// <summary>
		/// Wraps past the last segment back to segment 0.
		/// </summary>
		public virtual int GetNextPieceType (){
			return pieceStatus_[((curPieceStatusIdx_ + 1) % pieceStatusNum_) * pieceStatusElemSize_];
		}
		
		/// <summary>
		/// Takes a segment index, not a piece slot, and wraps it, so callers may pass one past the
		/// last segment.
		/// </summary>
		public virtual int GetPieceType ( int index ){
			return pieceStatus_[index % pieceStatusNum_ * pieceStatusElemSize_];
		}
		
		public virtual int GetCurPieceMaxNum (){
			return pieceStatus_[curPieceStatusIdx_ * pieceStatusElemSize_+1];
		}
		
		/// <summary>
		/// Does not wrap, so idx must already be a valid segment index.
		/// </summary>
		public virtual int GetPieceMaxNum ( int idx ){
			return pieceStatus_[idx * pieceStatusElemSize_+1];
		}
		
		public virtual int GetPieceTypeMeshIdx ( int pt ){
			return (int)sceneIndexs_[pt];
		}
		
		public virtual  Texture GetPieceTypeTexture ( int pt ){
			return resourceMng_.GetRoadTexture( pt );
		}
		
		// 重新开始
		public virtual void  Restart (){
			// Destroys pieces and trees, hides the hole and resets all counters and offsets, then
			// rebuilds both. It relies on Initial having set up the resource manager and the
			// parent objects.
			Release();
			
			minSceneOffset_ = 0;
			maxSceneOffset_ = 0;
			
			curPieceNum_ = 0;
			curPieceStatusIdx_ = 0;
			roadPieceIdx_ = 0;
			
			// tree 部分
			firstTreeDistZ_        = 0;
			lastTreeDistZ_         = 0;
			newRoadTreeBegDistZ_   = 0;
			lastTreePitchIdx_      = 0;
			lastTreePitchStatusIdx_= 0;
			treePairIdx_           = 0;
			
			InitRoadPiece();
			InitRoadTree();
		}
		
		// 还原操作
		public virtual void  Release (){
			DestroyAllRoadPiece();
			DestroyAllRoadTree();
			
			SetRoadHoleVisible(false);
			
			if (roadHole_) {
				RoadHoleObj roadHoleObj = (roadHole_.GetComponent("RoadHoleObj") as RoadHoleObj);
				
				roadHoleObj.ResetLightColor();
			}
		}
		
		// 删除赛道片
		public virtual void DestroyAllRoadPiece (){
			// The list is cleared afterwards, so InitRoadPiece refills it from empty.
			for (int i = 0; i < roadPieces_.Count; ++i)
				UnityEngine.Object.DestroyObject(roadPieces_[i] as UnityEngine.Object);
			
			roadPieces_.Clear();
		}
		
		// 删除树
		public virtual void DestroyAllRoadTree (){
			for (int i = 0; i < allRoadTrees_.Count; ++i){
				UnityEngine.Object.DestroyObject(allRoadTrees_[i] as UnityEngine.Object);
			}
			
			allRoadTrees_.Clear();
		}
		
		// 初始化道路片
		public virtual void  InitRoadPiece (){
			// Lays drawPieceCount_ pieces of the current segment's type end to end from
			// maxSceneOffset_. With offsets reset, they go at z 0, 118, 236, 354 and 472, leaving
			// maxSceneOffset_ at 590 and counting all five as placed in the segment.
			int addpieceType = GetCurPieceType();
			
			roadPieceType_.clear();
			
			for (int i = 0; i < drawPieceCount_; ++i){
				GameObject roadPieceObj_ = CreateRoadPieceObj(addpieceType);
				
				MeshRenderer clipRenderer_ = (roadPieceObj_.GetComponent("MeshRenderer") as MeshRenderer);
				
				clipRenderer_.sharedMaterial.SetTexture("_MainTex", GetPieceTypeTexture(addpieceType));
				
				dumyPos_.z = maxSceneOffset_;
				
				roadPieceObj_.transform.position = dumyPos_;
				
				roadPieceObj_.transform.parent = roadParentObj_.transform;
				
				roadPieces_.Add(roadPieceObj_);     // -save
				
				maxSceneOffset_ += piecePitch_;
				roadPieceType_.Add(addpieceType);
			}
			
			curPieceNum_ = drawPieceCount_;
		}
		
		public virtual int GetRoadPieceType ( int rpIdx ){
			// Wraps the slot by drawPieceCount_, so GetNextRoadPieceType also works at the last
			// slot.
			return (int)roadPieceType_[rpIdx % drawPieceCount_];
		}
		
		public virtual int GetCurRoadPieceType (){
			return GetRoadPieceType(roadPieceIdx_);
		}
		
		public virtual int GetNextRoadPieceType (){
			return GetRoadPieceType(roadPieceIdx_+1);
		}
		
		// create road and content.
		public virtual  GameObject CreateRoadPieceObj ( int pt ){
			// Instantiates the ground prefab for the type's mesh and gives it the type's shared
			// material. The first piece of a type creates that material as a copy of its
			// renderer's material and stores it; later pieces reuse it. Callers set the texture
			// afterwards.
			int sceneIdx      // 赛道模型
				= GetPieceTypeMeshIdx(pt);
			
			GameObject prefab // 赛道modle
				= resourceMng_.GetRoadGround(sceneIdx);
			
			GameObject roadPieceObj_ = UnityEngine.Object.Instantiate(prefab) as GameObject;
			
			MeshRenderer clipRenderer_ = (roadPieceObj_.GetComponent("MeshRenderer") as MeshRenderer);
			
			Material curPieceMat_ = GetMaterial(pt);
			
			if (curPieceMat_ == null) {
				curPieceMat_ = new Material(clipRenderer_.material);
				
				SetMaterial(pt, curPieceMat_);
			}
			
			clipRenderer_.sharedMaterial = curPieceMat_;
			
			return roadPieceObj_;
		}
		
		public virtual  Material GetMaterial ( int pt ){
			return pieceMat_[pt];
		}
		
		public virtual void  SetMaterial ( int pt , Material mat ){
			pieceMat_[pt] = mat;
		}
		
		public virtual int GetMinSceneOffset (){
			return minSceneOffset_;
		}
		
		public virtual int GetMaxSceneOffset (){
			return maxSceneOffset_;
		}
		
		// 道路树的
		
		private void InitRoadTree (){
			// 创建一颗树
			TreeObject treeObject_ = resourceMng_.GetRoadTree(0);
			
			// Places roadSideTreeNum_ pairs of tree model 0 every roadTreeInterval_ starting at
			// startTreeDistZ_. With the defaults, pairs sit at z 10, 60, 110 and 160, left at x
			// -25 and right at x 25 with the right branch turned 180 degrees about y. Afterwards
			// firstTreeDistZ_ is 10, lastTreeDistZ_ is 160, and lastTreePitchIdx_ is ceil(160/118)
			// = 2.
			Vector3 dumyVec = Vector3.zero;
			
			dumyVec.z = startTreeDistZ_;
			firstTreeDistZ_ = (int)dumyVec.z;
			
			Vector3 treeAnotherSideV = Vector3.zero;
			int y;
			// 创建一对树
			for ( y = 0; y < roadSideTreeNum_; ++y){
				// 左边
				GameObject treeObject_L = UnityEngine.Object.Instantiate( treeObject_.gameObject ) as GameObject;
				treeObject_L.transform.parent = treeParentObj_.transform;
				
				dumyVec.x = -roadSideLocPosX_-roadTreeSideOffsetX;
				dumyVec.y = treeObject_.gameObject.transform.position.y;
				
				treeObject_L.transform.position = dumyVec;
				
				allRoadTrees_.Add(treeObject_L);     // save
				
				// 右边
				GameObject treeObject_R = UnityEngine.Object.Instantiate(treeObject_L) as GameObject;
				treeObject_R.transform.parent = treeParentObj_.transform;
				dumyVec.x =  roadSideLocPosX_+roadTreeSideOffsetX;
				
				treeObject_R.transform.position = dumyVec;
				
				TreeObject treeObjRScript = (treeObject_R.GetComponent("TreeObject") as TreeObject);
				
				treeAnotherSideV = treeObjRScript.Branch.transform.rotation.eulerAngles;
				treeAnotherSideV.y += 180;
				
				treeObjRScript.Branch.transform.rotation = Quaternion.Euler(treeAnotherSideV);
				
				allRoadTrees_.Add(treeObject_R);     // save
				
				lastTreeDistZ_ = (int)dumyVec.z;
				
				dumyVec.z += roadTreeInterval_;
			}
			
			lastTreePitchIdx_ = (int)Mathf.Ceil(lastTreeDistZ_ * 1.0f / piecePitch_);
		}
		
		private void AddRoadPairTree ( int modelIdx , float distZ ){
			Vector3 roadPos = Vector3.zero;
			roadPos.z = distZ;
			
			// Recycles pair treePairIdx_ to distZ. modelIdx is a piece type used as the tree model
			// index.
			int curTreeIdx = treePairIdx_ * 2;
			
			GameObject plantTreeL = allRoadTrees_[curTreeIdx] as GameObject;
			GameObject plantTreeR = allRoadTrees_[curTreeIdx+1] as GameObject;
			
			// The next pair in the ring is now the nearest one, so its z becomes the threshold for
			// the next UpdateRoadTree check.
			firstTreeDistZ_ = (int)(allRoadTrees_[(curTreeIdx+2) % allRoadTrees_.Count] as GameObject).transform.position.z;
			
			roadPos.y = plantTreeL.transform.position.y;
			Vector3 treeAnotherSideV = Vector3.zero;
			
			TreeObject newTreeObject = resourceMng_.GetRoadTree( modelIdx );
			
			TreeObject curTreeObject = plantTreeL.GetComponent<TreeObject>();
			
			// The pair is rebuilt only when the model's MatType differs; otherwise the existing
			// trees are just moved.
			if (newTreeObject.MatType != curTreeObject.MatType){
				UnityEngine.Object.Destroy(plantTreeL);
				UnityEngine.Object.Destroy(plantTreeR);
				
				// pos
				roadPos.y = newTreeObject.gameObject.transform.position.y;
				
				plantTreeL= UnityEngine.Object.Instantiate(newTreeObject.gameObject ) as GameObject;
				plantTreeL.transform.parent = treeParentObj_.transform;
				
				plantTreeR= UnityEngine.Object.Instantiate(newTreeObject.gameObject ) as GameObject;
				plantTreeR.transform.parent = treeParentObj_.transform;
				
				TreeObject colorTreescript = (plantTreeR.GetComponent("TreeObject") as TreeObject);
				
				treeAnotherSideV = colorTreescript.Branch.transform.rotation.eulerAngles;
				treeAnotherSideV.y += 180;
				
				colorTreescript.Branch.transform.rotation = Quaternion.Euler(treeAnotherSideV);
				
				// Replacing in place keeps pair k at entries 2k and 2k+1.
				allRoadTrees_.Splice(curTreeIdx, 1, new object[] { plantTreeL });
				allRoadTrees_.Splice(curTreeIdx+1, 1, new object[] { plantTreeR });
			}
			
			treePairIdx_ = (treePairIdx_+1)%roadSideTreeNum_;
			
			roadPos.x = -roadSideLocPosX_-roadTreeSideOffsetX;
			plantTreeL.transform.position = roadPos;
			
			roadPos.x =  roadSideLocPosX_+roadTreeSideOffsetX; // 右边树的位置
			plantTreeR.transform.position = roadPos;
			
			// Records the piece number, counted from newRoadTreeBegDistZ_, that the new pair lies
			// on. Example: distZ 210 measured from 0 gives ceil(210/118) = 2.
			lastTreePitchIdx_ = (int)Mathf.Ceil((distZ - newRoadTreeBegDistZ_) * 1.0f / piecePitch_);
		}
		
		// 定期调用 检查是否有树越界
		private void UpdateRoadTree ( float movedist ){
			// A pair is recycled when the camera is more than 50 past the nearest pair, at most
			// one pair per call. Example: with the first pair at 10, a camera at 61 sends pair 0
			// to 160 + 50 = 210.
			if ( movedist - firstTreeDistZ_ > 50 ){ // 添加树的时机
			
				// 新的实现
			
				// get target pitch index
				int refTreePieceMaxNum = GetPieceMaxNum(lastTreePitchStatusIdx_);
				
				int pitchType = GetPieceType(lastTreePitchStatusIdx_);
				// Pieces left in the trees' segment after the last pair. When this equals
				// roadHoleSize_, the trees have reached the hole's stretch.
				int interval = refTreePieceMaxNum-lastTreePitchIdx_;
				
				if ( interval != roadHoleSize_ ) { // 正常添加
				
					lastTreeDistZ_ += roadTreeInterval_;
					
					// 如果在洞的周围，需要跳过洞的那块树
					if( interval < roadHoleSize_ ){
						// Near the end of the segment, the tree model follows the next segment's
						// type.
						pitchType = GetPieceType(lastTreePitchStatusIdx_+1);
					}
					
					AddRoadPairTree( pitchType, lastTreeDistZ_);
				}
				else { // 柳暗花明又一村
					// With 63 pieces, this is (63-3-1)*118 = 6962, measured from
					// newRoadTreeBegDistZ_.
					int nextPosZ = (refTreePieceMaxNum-roadHoleSize_-1)*piecePitch_;
					
					// 树的距离大于下一个区间的根部2个个赛道，那么开始绘制
					if( lastTreeDistZ_+roadTreeInterval_ - newRoadTreeBegDistZ_ >= (nextPosZ-20) ){
						// 直接从赛道片后面的起点开始
						lastTreeDistZ_ = (int)(roadHole_.transform.position.z + piecePitch_*(roadHoleSize_-0.5f)+30);
						
						lastTreePitchStatusIdx_ = (lastTreePitchStatusIdx_+1) % pieceStatusNum_;
						
						pitchType = GetPieceType(lastTreePitchStatusIdx_);
						
						newRoadTreeBegDistZ_ = lastTreeDistZ_;
					}
					else{ // 在前半截路片的时候，还是移动的原有的树
						lastTreeDistZ_ += roadTreeInterval_;
					}
					
					AddRoadPairTree( pitchType, lastTreeDistZ_);
				}
			}
		}
	}
