-- The event server's tables, loaded by start.sh into a new database.
CREATE TABLE events (
  ID INT AUTO_INCREMENT PRIMARY KEY,
  MachineID VARCHAR(255),
  UserID VARCHAR(255),
  ComponentID VARCHAR(255),
  EventID VARCHAR(255),
  EventParam1 VARCHAR(255),
  EventParam2 VARCHAR(255),
  EventParam3 VARCHAR(255),
  EventParam4 VARCHAR(255),
  EventTime DATETIME
);
CREATE TABLE sessionstate (
  ID INT AUTO_INCREMENT PRIMARY KEY,
  SessionID VARCHAR(255),
  Started DATETIME,
  Connected DATETIME,
  Disconnected DATETIME,
  Ended DATETIME,
  State INT
);
CREATE TABLE installations (
  MachineID VARCHAR(255),
  UserID VARCHAR(255),
  ProductID VARCHAR(255),
  ProductVersion VARCHAR(255),
  ComponentID VARCHAR(255),
  ComponentVersion VARCHAR(255),
  InstallationTime DATETIME
);
CREATE TABLE users (
  UserID VARCHAR(255),
  Username VARCHAR(255),
  Domain VARCHAR(255)
);
