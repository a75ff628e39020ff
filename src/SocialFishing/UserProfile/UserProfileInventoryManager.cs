/*
 * Keeps a player profile's inventory: it prices items for fixing and selling, and it buys, adds,
 * sells, equips, breaks, fixes and uses items and grants rewards. Nearly every mutating method
 * works on the Profile property, which must be assigned before use. Changes go back through the
 * manager given to the constructor, either by a direct UpdateProfile call or by grouping several
 * steps between BeginUpdate and EndUpdate. Grouping lets nested helpers such as
 * AddBaseCountableItem and UnequipItem, which call UpdateProfile themselves, run inside a larger
 * change. Purchases check that the player can pay, add the item, deduct the cost and then raise an
 * event. Sales credit the price, remove the item and then raise an event.
 */
using log4net;
using SocialFishing.Catalog;
using SocialFishing.Common;
using System;
using System.Linq;
using IxleNor;
using System.Collections.Generic;
using iGUI;
using UnityEngine;
using Debug = IxleNor.Debug;

namespace SocialFishing.UserProfile
{
    public class UserProfileInventoryManager
    {
        /// <summary>
        /// A single logger shared by all instances; it records debug traces of purchases and
        /// additions and an info line for each reward.
        /// </summary>
        private static ILog LOG = LogManager.GetLogger(typeof (UserProfileInventoryManager));

        /// <summary>
        /// The owning manager. It supplies BeginUpdate/EndUpdate batching, UpdateProfile and the
        /// Resource object that handles energy and stamina changes.
        /// </summary>
        private global::UserProfileManager m_manager;

        public UserProfileInventoryManager(global::UserProfileManager manager)
        {
            this.m_manager = manager;
        }
        
        /// <summary>
        /// Assigned from outside. Most methods dereference it without a null check, so it must be
        /// set before any buy, add, sell, equip or reward call.
        /// </summary>
        public UPProfile Profile { get; set; }

        /// <summary>
        /// A coin cost takes precedence over a money cost. A money cost is first converted to
        /// coins. Either cost is then scaled by FixItemCostRate and rounded up, so any positive
        /// fraction costs a whole coin; for example, if the rate were 0.25, a 10-coin item would
        /// cost ceil(2.5) = 3. Items with neither cost are fixed for free. The result is always in
        /// coins.
        /// </summary>
        public void GetFixPrice(UPBaseItem item, out int price, out Currency currency)
        {
            Catalog.XMLModel.Cost cost = item.BaseItemType.Cost.XmlModel;
            if (cost.Coins > 0)
            {
                price = Mathf.CeilToInt(cost.Coins*ProfileManagerConstants.FixItemCostRate);
                currency = Currency.Coins;
            }
            else if (cost.Money > 0)
            {
                price = Mathf.CeilToInt(cost.Money*ProfileManagerConstants.MoneyToCoinsConversionRate*ProfileManagerConstants.FixItemCostRate);
                currency = Currency.Coins;
            }
            else
            {
                price = 0;
                currency = Currency.Coins;
            }
        }

        /// <summary>
        /// Multiplies the catalog cost by three factors: the sell rate (the broken-item rate if the
        /// item is broken), the fraction of a pack being sold, and the charge fraction. The result
        /// is floored to whole coins. For example, a 20-coin pack of 10 with 5 units sold and a
        /// hypothetical rate of 0.5 gives floor(20 × 0.5 × 0.5 × 1) = 5. Money costs are converted
        /// to coins, so the currency is always coins.
        /// </summary>
        public void GetSellPrice(UPBaseItem item, int count, out int price, out Currency currency)
        {
            float brokenCoef = ProfileManagerConstants.SellItemCostRate;
            if (item is IUPBrokenableItem && ((IUPBrokenableItem) item).Broken)
                brokenCoef = ProfileManagerConstants.SellBrokenItemCostRate;
            
            float sizeCoef = 1.0f;
            
            // Only countable items use count; for other items the price is for the single object
            // whatever count is passed. For countable items a count of 0 gives a price of 0.
            if (item is IUPCountableItem)
                sizeCoef = (float) count/((IUPCountableItem) item).CountableType.PackSize;

            float chargeCoef = 1.0f;
            
            // Charge is capped at the maximum, so a charge above MaxCharge cannot raise the price
            // above the full value.
            if (item is IUPChargableItem)
                chargeCoef = Mathf.Min((float)((IUPChargableItem) item).Charge / ((IUPChargableItem) item).ChargableType.MaxCharge, 1f);
            
            Catalog.XMLModel.Cost cost = item.BaseItemType.Cost.XmlModel;
            
            if (cost.Coins > 0)
            {
                price = (int) Math.Floor(cost.Coins*brokenCoef*sizeCoef*chargeCoef);
                currency = Currency.Coins;
            }
            else if (cost.Money > 0)
            {
                price = (int) Math.Floor(cost.Money*ProfileManagerConstants.MoneyToCoinsConversionRate*brokenCoef*sizeCoef*chargeCoef);
                currency = Currency.Coins;
            }
            else
            {
                price = 0;
                currency = Currency.Coins;
            }
        }

        /// <summary>
        /// Delegates to the equipped-items set, which decides what counts as equipped.
        /// </summary>
        public bool IsItemEquipped(IUPEquippableItem item)
        {
            return Profile.EquippedItems.IsItemEquipped(item);
        }

        public void GetSellPrice(UPFish fish, out int price, out Currency currency)
        {
            // The fish price depends on species, weight and roe, and is floored to whole coins; a
            // unique fish sells for its fixed price in shiners, as on the fishing screen.
            if (fish.Species.IsUnique)
            {
                price = Mathf.RoundToInt(fish.Species.XmlModel.SellingPrice);
                currency = Currency.Money;
                return;
            }
            // The helper returns a fractional price, and flooring means a fractional coin is never
            // paid out.
            price = Mathf.FloorToInt(MiscLogicHelper.GetFishSellPrice(fish.Species, fish.Weight, fish.Roe));
            currency = Currency.Coins;
        }

        /// <summary>
        /// The helper chooses the currency. Only the price is floored here; the currency is passed
        /// through unchanged.
        /// </summary>
        public void GetSellPrice(UPLargeStockOfFishes fishStock, int count, out int price, out Currency currency)
        {
            float floatPrice;
            MiscLogicHelper.GetFishStockPrice(fishStock.Species, false, count, out floatPrice, out currency);
            price = Mathf.FloorToInt(floatPrice);
        }

        /// <summary>
        /// Compares catalog item types by equality and searches only Profile.Items, so fish and
        /// fish stocks are never found.
        /// </summary>
        public bool HaveItemOfType(BaseInventoryItem itemType)
        {
            UPBaseItem ownedItem = Profile.Items.Objects.FirstOrDefault(inventoryItem => inventoryItem.BaseItemType == itemType);
            return ownedItem != null;
        }

        /// <summary>
        /// Matches the exact runtime type, so items whose catalog type is a subclass of T are not
        /// counted.
        /// </summary>
        public bool HaveItemOfClass<T>() where T : BaseInventoryItem
        {
            UPBaseItem ownedItem =
                Profile.Items.Objects.FirstOrDefault(inventoryItem => inventoryItem.BaseItemType.GetType() == typeof (T));
            return ownedItem != null;
        }

        /// <summary>
        /// A food is offered when at least one of its unlock condition variants passes for the
        /// current profile. Foods with no passing variant are left out, and an empty catalog gives
        /// an empty array.
        /// </summary>
        public Food[] UnlockedFoodItemsToBuy()
        {
            List<Food> foodToBy = new List<Food>();
            foreach (Food food in CatalogManager.Shared.InventoryManager.GetAllFoods())
            {
                var res = UnlockConditionChecker.CheckUnlockCondition(food.UnlockConditionVariants, Profile);
                if (Array.Exists(res, obj => obj.Result))
                {
                    foodToBy.Add(food);
                }
            }
            return foodToBy.ToArray();
        }

        public bool HaveFishInInventory(FishSpecies specie)
        {
            return GetFishFromInventory(specie) != null;
        }

        /// <summary>
        /// Reads the profile from the global manager instance instead of the Profile property. It
        /// returns the first fish of the species, or null if there is none.
        /// </summary>
        public UPFish GetFishFromInventory(FishSpecies specie)
        {
            return global::UserProfileManager.GetInstance().GetProfile().Profile.Fishes.Objects.FirstOrDefault(x => x.Species == specie);
        }

        /// <summary>
        /// FirstOrDefault gives null when no collection lists the loot, and the assertion reports
        /// that case. If several collections contain it, the first one in catalog order wins.
        /// </summary>
        public LootsCollection GetCollectionOfLoot(Loot loot)
        {
            LootsCollection[] allCollections = CatalogManager.Shared.LootsCollectionsManager.GetAllLootsCollections();
            LootsCollection collection = allCollections.FirstOrDefault(x => x.Loots.Contains(loot));
            Debug.Assert(collection != null, "Loot is not contained in any collection", "loot:{0}", loot);
            return collection;
        }

        /// <summary>
        /// Affordability is checked for a single unit before any change, and the cost is deducted
        /// only after the item has been added. The bought event sees the item already in the
        /// inventory.
        /// </summary>
        private void BuyBaseItem(UPBaseItem item)
        {
            LOG.DebugFormat("Buying base item: {0}", item);
            UserProfileResourcesHelper.AssertHaveEnoughMoneyOrCoins(Profile, item.BaseItemType.Cost.XmlModel, 1);
            Profile.Items.AddObject(item);
            UserProfileResourcesHelper.DeductCost(Profile, item.BaseItemType.Cost.XmlModel, 1);
            GameEventsManager.SharedInstance.OnInventoryWasBought(item);
            m_manager.UpdateProfile();
        }

        /// <summary>
        /// Catalog costs are per pack, so the unit Amount is turned into a number of packs to
        /// charge. For example, Amount 20 with PackSize 10 gives 2 packs and the cost is charged
        /// twice. Amount 15 gives 1.5, which fails the whole-pack assertion, and the int cast would
        /// truncate it to 1.
        /// </summary>
        private void BuyBaseCountableItem(UPBaseItem item)
        {
            IUPCountableItem countableItem = (item as IUPCountableItem);
            Debug.Assert(countableItem != null, "Item is not IUPCountableItem", "Item: {0}", item);
            float baseItemPacks = (float)countableItem.Amount / countableItem.CountableType.PackSize;
            LOG.DebugFormat("Buying countable item: {0}, {1}x{2} packs", item, baseItemPacks, countableItem.CountableType.PackSize);
            Debug.Assert((int)(baseItemPacks) == baseItemPacks,
                "Trying to buy not full pack of items");
            UserProfileResourcesHelper.AssertHaveEnoughMoneyOrCoins(Profile, item.BaseItemType.Cost.XmlModel,
                (int)baseItemPacks);
            m_manager.BeginUpdate();
            AddBaseCountableItem(item);
            UserProfileResourcesHelper.DeductCost(Profile, item.BaseItemType.Cost.XmlModel, (int) baseItemPacks);
            GameEventsManager.SharedInstance.OnInventoryWasBought(item);
            m_manager.EndUpdate();
        }

        /// <summary>
        /// Merges into an existing stack of the same catalog type when there is one. In that case
        /// the passed object is not stored; only its Amount is added. This method calls
        /// UpdateProfile itself, so callers wrap it in BeginUpdate/EndUpdate.
        /// </summary>
        private void AddBaseCountableItem(UPBaseItem item)
        {
            IUPCountableItem countableItem = (item as IUPCountableItem);
            Debug.Assert(countableItem != null, "Item is not IUPCountableItem", "Item: {0}", item);
            UPBaseItem existingItem =
                Profile.Items.Objects.FirstOrDefault(x => x.BaseItemType == item.BaseItemType);
            if (existingItem == null)
            {
                Profile.Items.AddObject(item);
            }
            else
            {
                LOG.DebugFormat("Adding amount to existing item");
                IUPCountableItem existingCountableItem = (existingItem as IUPCountableItem);
                Debug.Assert(existingCountableItem != null,
                    "Existing item is not IUPCountableItem", "item: {0}, existing item:{1}", item, existingItem);
                existingCountableItem.Amount += countableItem.Amount;
            }
            m_manager.UpdateProfile();
        }

        public void BuyItem(Rod rod)
        {
            BuyBaseItem(new UPRod(rod));
        }

        public void BuyItem(ReelAndLine reelAndLine)
        {
            BuyBaseItem(new UPReelAndLine(reelAndLine));
        }

        /// <summary>
        /// The lure amount is taken as units, so it must be a whole number of packs to pass the
        /// check in BuyBaseCountableItem.
        /// </summary>
        public void BuyItem(Lure lure, int amount)
        {
            BuyBaseCountableItem(new UPLure(lure, amount));
        }

        public void BuyItem(Baits baits, int packs)
        {
            // Baits are requested in packs and turned into units here. For example, 3 packs of
            // size 5 become an item with Amount 15, which is charged as 3 packs.
            BuyBaseCountableItem(new UPBaits(baits, packs * baits.PackSize));
        }

        public void BuyItem(FishFinder fishFinder)
        {
            BuyBaseItem(new UPFishFinder(fishFinder));
        }

        public void BuyItem(FishFood fishFood, int amount)
        {
            BuyBaseCountableItem(new UPFishFood(fishFood, amount));
        }

        public void BuyItem(Food food, int amount)
        {
            BuyBaseCountableItem(new UPFood(food, amount));
        }

        public void BuyItem(Drink drink, int amount)
        {
            BuyBaseCountableItem(new UPDrink(drink, amount));
        }

        /// <summary>
        /// Transport, support and clothing can each be owned only once per catalog type, and the
        /// assertion checks this before the purchase.
        /// </summary>
        public void BuyItem(Transport transport)
        {
            Debug.Assert(HaveItemOfType(transport) == false, "Can own only 1 item of this type", "item:{0}", transport);
            BuyBaseItem(new UPTransport(transport));
        }

        public void BuyItem(Support support)
        {
            Debug.Assert(HaveItemOfType(support) == false, "Can own only 1 item of this type", "item:{0}", support);
            BuyBaseItem(new UPSupport(support));
        }

        public void BuyItem(Cloth clothes)
        {
            Debug.Assert(HaveItemOfType(clothes) == false, "Can own only 1 item of this type", "item:{0}", clothes);
            BuyBaseItem(new UPCloth(clothes));
        }

        /// <summary>
        /// The cost comes from the species' buying price rather than from an inventory cost. The
        /// new fish has roe and the species' mean weight.
        /// </summary>
        public void BuyItem(FishSpecies specie)
        {
            UserProfileResourcesHelper.AssertHaveEnoughMoneyOrCoins(Profile, specie.XmlModel.BuyingPrice.Cost, 1);
            UPFish item = new UPFish(specie)
            {
                Roe = true,
                Weight = MiscLogicHelper.GetSpecieMeanWeight(specie)
            };
            Profile.Fishes.AddObject(item);
            UserProfileResourcesHelper.DeductCost(Profile, specie.XmlModel.BuyingPrice.Cost, 1);
            GameEventsManager.SharedInstance.OnFishSpeciesWasBought(specie);
            m_manager.UpdateProfile();
        }

        /// <summary>
        /// Builds the same fish as BuyItem(FishSpecies) but charges nothing and raises no purchase
        /// event.
        /// </summary>
        public void AddItem(FishSpecies specie)
        {
            LOG.DebugFormat("Adding FishSpecies item: {0}", specie);
            UPFish item = new UPFish(specie)
            {
                Roe = true,
                Weight = MiscLogicHelper.GetSpecieMeanWeight(specie)
            };
            Profile.Fishes.AddObject(item);
            m_manager.UpdateProfile();
        }

        /// <summary>
        /// Stocks are merged by species. The received event is given the stock actually held
        /// afterwards, whether an existing one that grew or the newly added one.
        /// </summary>
        public void AddItem(UPLargeStockOfFishes fishStock)
        {
            LOG.DebugFormat("Adding fish stock item: {0}", fishStock);
            m_manager.BeginUpdate();
            UPLargeStockOfFishes existingFishStock = Profile.LargeStockOfFishes.Objects.FirstOrDefault(x => x.Species == fishStock.Species);
            if (existingFishStock != null)
            {
                existingFishStock.Count += fishStock.Count;
            }
            else
            {
                Profile.LargeStockOfFishes.AddObject(fishStock);
                existingFishStock = fishStock;
            }
            GameEventsManager.SharedInstance.OnReceviedLargeStockOfFishes(existingFishStock);
            m_manager.UpdateProfile();
            m_manager.EndUpdate();
        }

        /// <summary>
        /// A countable type becomes one object with Amount set to count, which is then merged into
        /// any existing stack. For other types the first object only serves the type test, and
        /// count new objects are added separately, so a count of 0 adds nothing.
        /// </summary>
        public void AddItem(BaseInventoryItem item, int count)
        {
            LOG.DebugFormat("Adding base item: {0} x {1}", item, count);
            UPBaseItem upItem = UPBaseItem.CreateNewItem(item);
            m_manager.BeginUpdate();
            if (upItem is IUPCountableItem)
            {
                ((IUPCountableItem)upItem).Amount = count;
                AddBaseCountableItem(upItem);
            }
            else
            {
                for (int i = 0; i < count; ++i)
                {
                    Profile.Items.AddObject(UPBaseItem.CreateNewItem(item));
                }
            }
            m_manager.EndUpdate();
        }

        /// <summary>
        /// Shiners are stored in Profile.Money.
        /// </summary>
        public void ReceiveShinersReward(int shinersCount)
        {
            m_manager.BeginUpdate();
            Profile.Money += shinersCount;
            m_manager.EndUpdate();
        }

        public bool ReceiveReward(Reward reward)
        {
            return ReceiveReward(reward, null);
        }
        
        /// <summary>
        /// Applies each part of the reward in turn: coins, experience, money, reputation, energy,
        /// stamina, inventory items and fish. It returns whether the added experience caused a
        /// level-up. The profile update that carries eventToClose happens only when that argument
        /// is non-null.
        /// </summary>
        public bool ReceiveReward(Reward reward, string eventToClose)
        {
            LOG.Info("ReceiveReward: " + reward);
            m_manager.BeginUpdate();
            Profile.Coins += reward.XmlModel.Coins;
            bool levelUp = global::UserProfileManager.GetInstance().Resource.AddExperience(reward.XmlModel.Expirience);
            Profile.Money += reward.XmlModel.Money;
            Profile.Reputation += reward.XmlModel.Reputation;
            // The reputation event fires only for a positive gain and is given the new total.
            if (reward.XmlModel.Reputation > 0)
            {
                GameEventsManager.SharedInstance.OnReputationWasRised(Profile.Reputation);
            }
            global::UserProfileManager.GetInstance().Resource.ChangeEnergy(reward.XmlModel.Energy);
            global::UserProfileManager.GetInstance().Resource.ChangeStamina(reward.XmlModel.Stamina);
            foreach (var itemPack in reward.InventoryItems)
            {
                AddItem(itemPack.Item, itemPack.Count);
                // A separate item is created only to test whether the catalog item is a tournament
                // invitation; it is never added to the profile.
                UPBaseItem item = UPBaseItem.CreateNewItem(itemPack.Item);
                if (item is UPTournamentInvitation)
                {
                    GameEventsManager.SharedInstance.OnInvitationWasReceived(itemPack.Item as TournamentInvitation);
                }
            }
            foreach (FishSpecies fishSpecie in reward.FishSpecies)
            {
                // Reward fish use Scale × Shape of the species' weight distribution as their
                // weight, not GetSpecieMeanWeight as in AddItem.
                UPFish upFish = new UPFish(fishSpecie)
                {
                    Roe = true,
                    Weight = fishSpecie.XmlModel.WeightDistribution.Scale*fishSpecie.XmlModel.WeightDistribution.Shape
                };
                Profile.Fishes.AddObject(upFish);
            }
            if (eventToClose != null)
            {
                m_manager.UpdateProfile(eventToClose);
            }
            m_manager.EndUpdate();
            return levelUp;
        }

        /// <summary>
        /// Subtracts only the reward's money, with no batching and no profile update, and nothing
        /// stops the balance from going below zero.
        /// </summary>
        public void RemoveShinersReward(Reward reward)
        {
            Profile.Money -= reward.XmlModel.Money;
        }

        /// <summary>
        /// Each item type has one slot, and equipping replaces whatever is in it. Baits and lure
        /// exclude each other, so equipping one clears the other. Broken items are rejected by the
        /// assertion.
        /// </summary>
        public void EquipItem(IUPEquippableItem item)
        {
            if (item is IUPBrokenableItem)
            {
                bool broken = (item as IUPBrokenableItem).Broken;
                Debug.Assert(broken == false, "Can not equip broken item", "item: {0}", item);
            }
            
            if (item is UPRod)
            {
                Profile.EquippedItems.Rod = item as UPRod;
            }
            else if (item is UPBaits)
            {
                Profile.EquippedItems.Baits = item as UPBaits;
                Profile.EquippedItems.Lure = null;
            }
            else if (item is UPLure)
            {
                Profile.EquippedItems.Lure = item as UPLure;
                Profile.EquippedItems.Baits = null;
            }
            else if (item is UPReelAndLine)
            {
                Profile.EquippedItems.Reel = item as UPReelAndLine;
            }
            else if (item is UPFishFinder)
            {
                Profile.EquippedItems.FishFinder = item as UPFishFinder;
            }
            else
            {
                Debug.Assert(false, "Unhandled equippable item", "item: {0}", item);
            }
            m_manager.UpdateProfile();
        }

        /// <summary>
        /// Does nothing, not even a profile update, when the item is not currently equipped.
        /// </summary>
        public void UnequipItem(IUPEquippableItem item)
        {
            if (Profile.EquippedItems.IsItemEquipped(item))
            {
                if (item is UPRod)
                {
                    Profile.EquippedItems.Rod = null;
                }
                else if (item is UPBaits)
                {
                    Profile.EquippedItems.Baits = null;
                }
                else if (item is UPLure)
                {
                    Profile.EquippedItems.Lure = null;
                }
                else if (item is UPReelAndLine)
                {
                    Profile.EquippedItems.Reel = null;
                }
                else if (item is UPFishFinder)
                {
                    Profile.EquippedItems.FishFinder = null;
                }
                else
                {
                    Debug.Assert(false, "Unhandled equippable item", "item:{0}", item);
                }
                m_manager.UpdateProfile();
            }
        }

        /// <summary>
        /// Items that cannot break are ignored without any error. The price comes from GetFixPrice,
        /// and payment is checked and deducted before the item is marked as fixed.
        /// </summary>
        public void FixItem(UPBaseItem item)
        {
            IUPBrokenableItem brokenableItem = item as IUPBrokenableItem;
            if (brokenableItem != null)
            {
                Debug.Assert(brokenableItem.Broken, "Item is not broken", "item: {0}", item);
                Currency currency;
                int price;
                GetFixPrice(item, out price, out currency);
                UserProfileResourcesHelper.AssertHaveEnoughMoneyOrCoins(Profile, price, currency);
                UserProfileResourcesHelper.DeductCost(Profile, price, currency);
                brokenableItem.Broken = false;
                GameEventsManager.SharedInstance.OnItemWasFixed();
                m_manager.UpdateProfile();
            }
        }

        /// <summary>
        /// The item is unequipped before it is marked broken, so a broken item never stays in an
        /// equipment slot.
        /// </summary>
        public void BreakItem(UPBaseItem item)
        {
            IUPBrokenableItem brokenableItem = item as IUPBrokenableItem;
            if (brokenableItem != null)
            {
                m_manager.BeginUpdate();
                Debug.Assert(!brokenableItem.Broken, "Item is already broken", "item: {0}", item);
                if (item is IUPEquippableItem)
                {
                    UnequipItem(item as IUPEquippableItem);
                }
                brokenableItem.Broken = true;
                m_manager.EndUpdate();
            }
        }

        /// <summary>
        /// The price is for a single object. It is credited before the item is removed, and the
        /// item is unequipped first so no slot still points at a removed object.
        /// </summary>
        private void SellBaseItem(UPBaseItem item)
        {
            m_manager.BeginUpdate();
            Currency currency;
            int price;
            GetSellPrice(item, 1, out price, out currency);
            UserProfileResourcesHelper.AppendCost(Profile, price, currency);
            if (item is IUPEquippableItem)
            {
                UnequipItem(item as IUPEquippableItem);
            }
            Profile.Items.RemoveObject(item);
            GameEventsManager.SharedInstance.OnInventoryWasSold(item, price, currency);
            m_manager.EndUpdate();
        }

        /// <summary>
        /// Items that are not countable are ignored. A stack is unequipped and removed only when
        /// its amount reaches exactly zero.
        /// </summary>
        private void SellCountableItem(UPBaseItem item, int count)
        {
            IUPCountableItem countableItem = (item as IUPCountableItem);
            if (countableItem != null)
            {
                m_manager.BeginUpdate();
                Debug.Assert(count <= countableItem.Amount, "Not enough items to sell",
                    "have:{0} selling:{1}", countableItem.Amount, count);
                Currency currency;
                int price;
                GetSellPrice(item, count, out price, out currency);
                UserProfileResourcesHelper.AppendCost(Profile, price, currency);
                // The sale event reads the item's amount as the number of units sold.
                int amountLeft = countableItem.Amount - count;
                countableItem.Amount = count;
                GameEventsManager.SharedInstance.OnInventoryWasSold(item, price, currency);
                // For example, with Amount 5 and 2 sold, the event sees 2, and the stack keeps 3
                // afterwards.
                countableItem.Amount = amountLeft;
                if (countableItem.Amount == 0)
                {
                    if (item is IUPEquippableItem)
                    {
                        UnequipItem(item as IUPEquippableItem);
                    }
                    Profile.Items.RemoveObject(item);
                }
                m_manager.EndUpdate();
            }
        }

        /// <summary>
        /// Sells exactly one unit of a countable stack, or the whole object otherwise.
        /// </summary>
        public void SellItem(UPBaseItem item)
        {
            if (item is IUPCountableItem)
            {
                SellCountableItem(item, 1);
            }
            else
            {
                SellBaseItem(item);
            }
        }

        /// <summary>
        /// Sells the entire current amount of a stack, which empties it and removes it.
        /// </summary>
        public void SellAll(UPBaseItem item)
        {
            if (item is IUPCountableItem)
            {
                SellCountableItem(item, (item as IUPCountableItem).Amount);
            }
            else
            {
                SellBaseItem(item);
            }
        }

        /// <summary>
        /// The price is computed from the fish's own data before batching. It is credited even when
        /// the fish is not in Profile.Fishes, and in that case nothing is removed.
        /// </summary>
        public void SellItem(UPFish fish)
        {
            Currency currency;
            int price;
            GetSellPrice(fish, out price, out currency);
            m_manager.BeginUpdate();
            UserProfileResourcesHelper.AppendCost(Profile, price, currency);
            if (Profile.Fishes.Objects.Contains(fish))
            {
                Profile.Fishes.RemoveObject(fish);
            }
            GameEventsManager.SharedInstance.OnFishWereSold(fish, price, currency);
            m_manager.EndUpdate();
        }

        /// <summary>
        /// The price is computed before the count assertion. The stack is removed only when it
        /// reaches zero and is still held by the profile.
        /// </summary>
        public void SellItem(UPLargeStockOfFishes fishStock, int count)
        {
            Currency currency;
            int price;
            GetSellPrice(fishStock, count, out price, out currency);
            Debug.Assert(count <= fishStock.Count, "Do not have enough items.", "item: {0} have: {1} need: {2}", fishStock, fishStock.Count, count);
            m_manager.BeginUpdate();
            UserProfileResourcesHelper.AppendCost(Profile, price, currency);
            fishStock.Count -= count;
            if (fishStock.Count == 0 && Profile.LargeStockOfFishes.Objects.Contains(fishStock))
            {
                Profile.LargeStockOfFishes.RemoveObject(fishStock);
            }
            GameEventsManager.SharedInstance.OnLargeStockOfFishWereSold(fishStock, price, currency);
            m_manager.EndUpdate();
        }

        /// <summary>
        /// Countable items lose one unit and are removed only at zero. Any other item is removed
        /// outright, but only if the profile still holds it.
        /// </summary>
        private void ConsumeUsedItem(UPBaseItem item)
        {
            if (item is IUPCountableItem)
            {
                IUPCountableItem countableItem = item as IUPCountableItem;
                countableItem.Amount -= 1;
                if (countableItem.Amount == 0 && Profile.Items.Objects.Contains(item))
                {
                    Profile.Items.RemoveObject(item);
                }
            }
            else if (Profile.Items.Objects.Contains(item))
            {
                Profile.Items.RemoveObject(item);
            }
        }

        /// <summary>
        /// A non-negative EnergyBonus adds that much energy. A negative one means hours of
        /// unlimited energy instead; for example, -2 gives unlimited energy until two hours from
        /// now. In both cases one unit of the food is then consumed.
        /// </summary>
        public void UseItem(UPFood item)
        {
            Food food = item.BaseItemType as Food;
            m_manager.BeginUpdate();
            if (food.XmlModel.EnergyBonus >= 0)
            {
                m_manager.Resource.ChangeEnergy(food.XmlModel.EnergyBonus);
            }
            else
            {
                m_manager.Resource.SetUnlimEnergyTill(MainTimer.Now + TimeSpan.FromHours(-food.XmlModel.EnergyBonus));
            }
            ConsumeUsedItem(item);
            m_manager.EndUpdate();
        }

        /// <summary>
        /// Works like the food overload but for stamina. A negative StaminaBonus gives that many
        /// hours of unlimited stamina, and one drink is consumed.
        /// </summary>
        public void UseItem(UPDrink item)
        {
            Drink drink = item.BaseItemType as Drink;
            m_manager.BeginUpdate();
            if (drink.XmlModel.StaminaBonus >= 0)
            {
                m_manager.Resource.ChangeStamina(drink.XmlModel.StaminaBonus);
            }
            else
            {
                m_manager.Resource.SetUnlimStaminaTill(MainTimer.Now + TimeSpan.FromHours(-drink.XmlModel.StaminaBonus));
            }
            ConsumeUsedItem(item);
            m_manager.EndUpdate();
        }
    }
}
