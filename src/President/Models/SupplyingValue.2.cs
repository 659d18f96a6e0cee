using System.Collections.Generic;
using UnityEngine;
using Core;

namespace President.Models {
  /// <summary>
  /// Pool shared by merged suppliers. value is what remains and originalValue is the pooled total.
  /// </summary>
  public class SupplyingValue {
    public int value;
    public int originalValue;
    public LinkedList<SupplierEntry> users = new LinkedList<SupplierEntry>();

    public SupplyingValue(int originalValue, SupplierEntry entry) {
      this.value = this.originalValue = originalValue;
      Add(entry);
    }

    public void Add(SupplierEntry entry) {
      this.users.AddLast(entry);
    }

    public void Remove(SupplierEntry entry) {
      this.users.Remove(entry);
    }

    public void ChangeValue(SupplyingValue other) {
      value += other.value;
      originalValue += other.originalValue;
      // Iterates a copy because OnChangeSupplyingValue adds entries to a users list.
      var users = new LinkedList<SupplierEntry>(other.users);
      foreach (var user in users) {
        user.OnChangeSupplyingValue(this);
      }
    }
  }
}
