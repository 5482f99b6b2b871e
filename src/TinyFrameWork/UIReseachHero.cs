/*
 * Lists every hero key from the hero config as a table row with an icon, a name, counter icons and
 * a ten-block level bar, and lets the player spend EP to raise a hero's level by clicking the row.
 * Levels live in PlayerData.herolevel. Setup reads them by row position and the click handler by
 * the row's numeric name minus one, so hero keys need to be 1, 2, 3 and so on, in list order.
 */
using UnityEngine;
using System.Collections.Generic;

namespace TinyFrameWork
{
	public class UIReseachHero : UIBaseWindow
	{
		Color colorGreen = new Color(42/255.0f, 165/255.0f,22/255.0f);
		Color colorGrey = new Color(150/255.0f, 150/255.0f,150/255.0f);
		private List<string> heroes;

		public UIReseachHero()
		{
		}

		public override void InitWindowOnAwake()
		{
			windowID = WindowID.WindowID_UIReseachHero;
			preWindowID = WindowID.WindowID_UISelectResearch;
			base.InitWindowOnAwake();
			
			windowData.windowType = UIWindowType.Normal;
			windowData.showMode = UIWindowShowMode.DoNothing ;
			windowData.colliderMode = UIWindowColliderMode.Normal;

			heroes = Helpers.GetRowKeys(TableManager.Instance.mHeroConfig);

			GameObject tableObj = GameUtility.FindDeepChild(this.gameObject ,"content/scrollview/Table" ).gameObject;
			GameObject itemObj = GameCommon.FindObject(tableObj,"item" );
			
			for(int i=0;i<heroes.Count;i++)
			{
				GameObject temp = GameCommon.Instantiate(tableObj ,itemObj );
				temp.SetActive(true);

				temp.name = heroes[i];
			
				UISprite icon = GameUtility.FindDeepChild<UISprite>(temp,"icon");
				icon.spriteName = temp.name;
				UILabel text = GameUtility.FindDeepChild<UILabel>(temp,"name");
				// Hero keys must parse as integers, or int.Parse throws during setup.
				text.text = TableManager.GetHeroName(int.Parse(heroes[i]));

				GameObject clickBtn = GameUtility.FindDeepChild(temp,"click" ).gameObject;
				UIEventListener.Get(clickBtn).onClick = OnItemClick;
				
				//init kezhi & level				
				string[] kezhi = TableManager.Instance.mHeroConfig[heroes[i]]["kezhi"].Split(".".ToCharArray());
				// Non-empty pieces of the dot-separated list fill icon0, icon1 and so on in order;
				// empty pieces take no slot, and a missing icon slot is passed over while the
				// counter still advances.
				int tcnt = 0;
				for(int j=0;j<kezhi.Length;j++)
				{
					if(string.IsNullOrEmpty(kezhi[j])) continue;
					UISprite spSelect = GameUtility.FindDeepChild<UISprite>(temp,"TableHero/icon"+tcnt);
					if(spSelect!=null)
					{
						spSelect.spriteName = kezhi[j];
					}
					tcnt++;
				}
				for(int j=0;j<10;j++)
				{
					UISprite tSprite = GameUtility.FindDeepChild<UISprite>(temp,"TableBlock/p"+j);
					// Blocks below the level turn green, so level 3 colours p0 to p2.
					if(PlayerData.Instance.herolevel[i] > j)
					{
						tSprite.color = colorGreen;
					}else{
						tSprite.color = colorGrey;
					}
				}
			}
			tableObj.GetComponent<UITable>().Reposition();

			GameObject closeObj = GameUtility.FindDeepChild (this.gameObject, "dialog/closebtn").gameObject;
			UIEventListener.Get(closeObj).onClick = delegate(GameObject go) {
				UIManager.GetInstance().ReturnWindow( );
			};
		}
		
		void OnItemClick(GameObject go)
		{
			int index = int.Parse(go.transform.parent.name);
			int level = PlayerData.Instance.herolevel[index-1];
			// Levels of 10 and above are refused before any EP check.
			if(level>=10)
			{
				UIMainMenu.Instance.ShowToast(TableManager.GetString("maxlevel"));
				return;
			}
			int cost = GetCost(level);
			// Nothing changes when CheckEP fails; on success the level rises and only this row's
			// ten blocks are recoloured.
			if(GameManger.Instance.CheckEP(cost))
			{
				SoundManager.Instance.PlaySound("trainingProgress");
				PlayerData.Instance.herolevel[index-1]+=1;
				GameManger.Instance.UseEP(cost);
				for(int j=0;j<10;j++)
				{
					UISprite tSprite = GameUtility.FindDeepChild<UISprite>(go.transform.parent.gameObject,"TableBlock/p"+j);
					if(PlayerData.Instance.herolevel[index-1] > j)
					{
						tSprite.color = colorGreen;
					}else{
						tSprite.color = colorGrey;
					}
				}
			}
		}

		int GetCost(int cnt)
		{
			// Cost grows by 5 EP per level, so level 3 costs 25.
			return 10 + cnt * 5;
		}
	}
}
