-- schema and data of the stand-in data service; no root user and no current subscription
CREATE TABLE Office (MyGuid TEXT PRIMARY KEY, ParentTable TEXT DEFAULT '', ParentGuid TEXT DEFAULT '',
	Node TEXT DEFAULT '', IsDeleted INTEGER DEFAULT 0, IsDisabled INTEGER DEFAULT 0);
CREATE TABLE UserProfile (MyGuid TEXT PRIMARY KEY, ParentTable TEXT DEFAULT '', ParentGuid TEXT DEFAULT '',
	Node TEXT DEFAULT '', LoginName TEXT DEFAULT '', LoginPass TEXT DEFAULT '', IsDeleted INTEGER DEFAULT 0, IsDisabled INTEGER DEFAULT 0,
	NameFirst TEXT DEFAULT '', NameMiddle TEXT DEFAULT '', NameLast TEXT DEFAULT '', OfficeName TEXT DEFAULT '',
	OfficeAddress TEXT DEFAULT '', OfficeAddress2 TEXT DEFAULT '', OfficeCity TEXT DEFAULT '', OfficeStateCode TEXT DEFAULT '',
	OfficeStateName TEXT DEFAULT '', OfficeCountry TEXT DEFAULT '', OfficeZip TEXT DEFAULT '', OfficePhone TEXT DEFAULT '',
	OfficeEMail TEXT DEFAULT '', PersonalEMail TEXT DEFAULT '', ServiceList TEXT DEFAULT '');

INSERT INTO Office (MyGuid, Node) VALUES ('company', 'Example Company');
INSERT INTO Office (MyGuid, ParentTable, ParentGuid, Node) VALUES ('office-main', 'Office', 'company', 'Main Office');
INSERT INTO Office (MyGuid, ParentTable, ParentGuid, Node, IsDisabled) VALUES ('office-closed', 'Office', 'company', 'Closed Office', 1);

-- no subscription; has a personal e-mail address for the help dialog
INSERT INTO UserProfile VALUES ('user-ann', 'Office', 'office-main', 'Ann Agent', 'ann', 'ann-pass', 0, 0,
	'Ann', 'B', 'Agent', 'Main Office', '1 Main St', '', 'Springfield', 'IL', 'Illinois', 'US', '62701', '555-0100',
	'main@office.example', 'ann@home.example', '');
-- expired subscription
INSERT INTO UserProfile (MyGuid, ParentTable, ParentGuid, Node, LoginName, LoginPass, ServiceList)
	VALUES ('user-bob', 'Office', 'office-main', 'Bob Agent', 'bob', 'bob-pass', 'CALC=2020-01-31');
-- disabled user
INSERT INTO UserProfile (MyGuid, ParentTable, ParentGuid, Node, LoginName, LoginPass, IsDisabled)
	VALUES ('user-carl', 'Office', 'office-main', 'Carl Agent', 'carl', 'carl-pass', 1);
-- user under a disabled office
INSERT INTO UserProfile (MyGuid, ParentTable, ParentGuid, Node, LoginName, LoginPass)
	VALUES ('user-dora', 'Office', 'office-closed', 'Dora Agent', 'dora', 'dora-pass');
